#!/bin/bash
# Starts or stops the site: PostgreSQL with db/schema.sql and db/seed.sql, then fastcgi-mono-server4
# behind nginx, both on 127.0.0.1. Usage: scripts/site.sh start|stop
set -e
ROOT="$(cd "$(dirname "$0")/.." && pwd)"
RUN="$ROOT/.run"
PORT="${SITE_PORT:-8080}"
FCGI_PORT="${FCGI_PORT:-9000}"
export MONO_IOMAP=all

stop() {
    [ -f "$RUN/nginx.pid" ] && kill "$(cat "$RUN/nginx.pid")" 2>/dev/null || true
    [ -f "$RUN/mono.pid" ] && kill "$(cat "$RUN/mono.pid")" 2>/dev/null || true
    [ -f "$RUN/mono-ad.pid" ] && kill "$(cat "$RUN/mono-ad.pid")" 2>/dev/null || true
    [ -f "$RUN/smtp.pid" ] && kill "$(cat "$RUN/smtp.pid")" 2>/dev/null || true
    [ -f "$RUN/pop3.pid" ] && kill "$(cat "$RUN/pop3.pid")" 2>/dev/null || true
    [ -f "$RUN/ftp.pid" ] && kill "$(cat "$RUN/ftp.pid")" 2>/dev/null || true
    [ -f "$RUN/sifi.pid" ] && kill "$(cat "$RUN/sifi.pid")" 2>/dev/null || true
    [ -f "$RUN/sifiweb.pid" ] && kill "$(cat "$RUN/sifiweb.pid")" 2>/dev/null || true
    [ -f "$RUN/ftapi.pid" ] && kill "$(cat "$RUN/ftapi.pid")" 2>/dev/null || true
    [ -f "$RUN/sms.pid" ] && kill "$(cat "$RUN/sms.pid")" 2>/dev/null || true
    [ -f "$RUN/ad.pid" ] && kill "$(cat "$RUN/ad.pid")" 2>/dev/null || true
    rm -f "$RUN"/*.pid
}

# With WITH_AD_SITE set, the same site is also served on $AD_PORT with the AD login on (BradeLinAD) and no mail sender, from
# .run/adsite (links to src/ and a web.config pointing at the AD stand-in, stubs/BradeLinAD, on 127.0.0.1:8091).
start_ad_site() {
    AD_PORT="${AD_PORT:-8081}"
    rm -rf "$RUN/adsite" && mkdir -p "$RUN/adsite"
    for f in "$ROOT"/src/*; do [ "$(basename "$f")" != web.config ] && ln -s "$f" "$RUN/adsite/"; done
    sed -e 's|<add key="BradeLinAD" value="false" />|<add key="BradeLinAD" value="true" />|' \
        -e 's|<add key="BradeLinService" value="" />|<add key="BradeLinService" value="http://127.0.0.1:8091/" />|' -e 's|<smtp from="[^"]*">|<smtp>|' "$ROOT/src/web.config" > "$RUN/adsite/web.config"
    key=$(sed -n 's/.*<add key="AdityCydatixKey" value="\([^"]*\)".*/\1/p' "$ROOT/src/web.config")
    mono "$ROOT/stubs/BradeLinAD/bin/Debug/net48/BradeLinAD.exe" http://127.0.0.1:8091/ "$key" "$ROOT/stubs/BradeLinAD/accounts.txt" > "$RUN/ad.log" 2>&1 &
    echo $! > "$RUN/ad.pid"
    fastcgi-mono-server4 /applications=/:"$RUN/adsite/" /socket=tcp:127.0.0.1:$((FCGI_PORT + 1)) /printlog=false > "$RUN/mono-ad.log" 2>&1 &
    echo $! > "$RUN/mono-ad.pid"
    cat > "$RUN/ad-site.conf" <<CONF
server {
    listen 127.0.0.1:$AD_PORT;
    server_name 127.0.0.1 localhost;
    root $RUN/adsite;
    location / {
        fastcgi_pass 127.0.0.1:$((FCGI_PORT + 1));
        include /etc/nginx/fastcgi_params;
        fastcgi_param PATH_INFO "";
        fastcgi_param SERVER_NAME \$host;
        fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
    }
}
CONF
}

start() {
    stop
    mkdir -p "$RUN"
    pg_ctlcluster 15 main start 2>/dev/null || true
    until runuser -u postgres -- pg_isready -q -h 127.0.0.1; do sleep 1; done
    runuser -u postgres -- psql -q -c "DROP DATABASE IF EXISTS fenrato WITH (FORCE)" -c "CREATE DATABASE fenrato"
    for f in schema seed; do
        runuser -u postgres -- psql -q -d fenrato -v ON_ERROR_STOP=1 -f "$ROOT/db/$f.sql" >/dev/null
    done
    # mail stand-in for the mail jobs (stubs/smtp)
    python3 "$ROOT/stubs/smtp/smtp_sink.py" 127.0.0.1 2525 "$RUN/mail" > "$RUN/smtp.log" 2>&1 &
    echo $! > "$RUN/smtp.pid"
    # bounce mailbox stand-in (stubs/pop3; settings BounceMailHost/BounceMailPort): serves .run/bounces to one login
    python3 "$ROOT/stubs/pop3/pop3_box.py" 127.0.0.1 2110 "$RUN/bounces" bounce Bounce#2026 > "$RUN/pop3.log" 2>&1 &
    echo $! > "$RUN/pop3.pid"
    # FTP stand-in for the flush-out's file copy (stubs/ftp), with the login the settings give
    ftp() { sed -n 's/.*<add key="'"$1"'" value="\([^"]*\)".*/\1/p' "$ROOT/src/web.config"; }
    python3 "$ROOT/stubs/ftp/ftp_sink.py" 127.0.0.1 2121 "$RUN/ftp" "$(ftp ftp_username)" "$(ftp ftp_password)" > "$RUN/ftp.log" 2>&1 &
    echo $! > "$RUN/ftp.pid"
    # the exchange file site the LDSifiService imports fetch from (stubs/ftp again, settings SifiFtp*): serves .run/sifi
    python3 "$ROOT/stubs/ftp/ftp_sink.py" 127.0.0.1 2122 "$RUN/sifi" "$(ftp SifiFtpUser)" "$(ftp SifiFtpPassword)" > "$RUN/sifi.log" 2>&1 &
    echo $! > "$RUN/sifi.pid"
    # the exchange web site VarMargin (BSE) fetches from: the same folder over HTTP
    mkdir -p "$RUN/sifi"; python3 -m http.server 2123 --bind 127.0.0.1 --directory "$RUN/sifi" > "$RUN/sifiweb.log" 2>&1 &
    echo $! > "$RUN/sifiweb.pid"
    # FT API sign-in stand-in (stubs/FTApiCallSvc) at the web.config client endpoint's port
    python3 "$ROOT/stubs/FTApiCallSvc/usercreation.py" 127.0.0.1 "$(sed -n 's|.*address="http://127.0.0.1:\([0-9]*\)/UserCreation.svc".*|\1|p' "$ROOT/src/web.config")" > "$RUN/ftapi.log" 2>&1 &
    echo $! > "$RUN/ftapi.pid"
    # SMS gateway stand-in (stubs/sms) at the port of the SMSGateway setting
    python3 "$ROOT/stubs/sms/sms_gateway.py" 127.0.0.1 "$(sed -n 's|.*key="SMSGateway" value="http://127.0.0.1:\([0-9]*\)/".*|\1|p' "$ROOT/src/web.config")" "$RUN/sms" > "$RUN/sms.log" 2>&1 &
    echo $! > "$RUN/sms.pid"
    mkdir -p "$ROOT/src/App_Data/Download/Logs" "$ROOT/src/XLS/Addon/XLS" "$ROOT/src/Reports/WebDownload" "$ROOT/src/Reports/Mails" "$ROOT/src/DownloadServices/BAK" "$ROOT/src/Stored" "$ROOT/src/Pdf" "$ROOT/src/ServerBinaries"
    ln -sf ../bin/FenraTo.Web.dll "$ROOT/src/ServerBinaries/LD.Web.dll"
    fastcgi-mono-server4 /applications=/:"$ROOT/src/" /socket=tcp:127.0.0.1:$FCGI_PORT /printlog=false > "$RUN/mono.log" 2>&1 &
    echo $! > "$RUN/mono.pid"
    cat > "$RUN/nginx.conf" <<CONF
worker_processes 1;
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events { worker_connections 64; }
http {
    access_log off;
    client_max_body_size 200m;
    client_body_temp_path $RUN/body;
    fastcgi_temp_path $RUN/fastcgi;
    proxy_temp_path $RUN/proxy;
    uwsgi_temp_path $RUN/uwsgi;
    scgi_temp_path $RUN/scgi;
    fastcgi_read_timeout 600s;
    server {
        listen 127.0.0.1:$PORT;
        server_name 127.0.0.1 localhost;
        root $ROOT/src;
        location / {
            fastcgi_pass 127.0.0.1:$FCGI_PORT;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SERVER_NAME \$host;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
    include $RUN/ad-site.conf;
}
CONF
    : > "$RUN/ad-site.conf"
    [ -n "$WITH_AD_SITE" ] && start_ad_site
    nginx -c "$RUN/nginx.conf"
    for i in $(seq 1 60); do
        code=$(curl -s -o /dev/null -w '%{http_code}' "http://127.0.0.1:$PORT/Service1.svc" || true)
        [ "$code" = "200" ] && break
        sleep 2
    done
    echo "site: http://127.0.0.1:$PORT/ (Service1: http://127.0.0.1:$PORT/Service1.svc, status $code)"
}

case "$1" in
    start) start ;;
    stop) stop ;;
    *) echo "usage: $0 start|stop"; exit 2 ;;
esac
