"""Stand-in for the outside FT API's UserCreation sign-in service: answers the SOAP Login
(action http://tempuri.org/UserCreation/Login) with "1|<MemberID>|<CallerDateTime>" taken from
the request. Usage: usercreation.py HOST PORT"""
import html
import re
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        text = html.unescape(self.rfile.read(int(self.headers["Content-Length"])).decode())
        fields = dict(re.findall(r"(\w+)\s*:\s*'([^']*)'", text))
        reply = html.escape("1|%s|%s" % (fields.get("MemberID", ""), fields.get("CallerDateTime", "")))
        body = ('<s:Envelope xmlns:s="http://schemas.xmlsoap.org/soap/envelope/"><s:Body><LoginResponse xmlns="http://tempuri.org/">'
                "<LoginResult>%s</LoginResult></LoginResponse></s:Body></s:Envelope>" % reply).encode()
        self.send_response(200)
        self.send_header("Content-Type", "text/xml; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, *args):
        pass


if __name__ == "__main__":
    HTTPServer((sys.argv[1], int(sys.argv[2])), Handler).serve_forever()
