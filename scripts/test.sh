#!/bin/bash
# Builds everything, starts the site, runs the tests against it, stops the site.
set -e
ROOT="$(cd "$(dirname "$0")/.." && pwd)"
cd "$ROOT"
export MONO_IOMAP=all
dotnet build FenraTo.slnx -nologo -v q
WITH_AD_SITE=1 bash scripts/site.sh start
set +e
dotnet test tests/Tests.csproj --no-build -nologo
status=$?
bash scripts/site.sh stop
exit $status
