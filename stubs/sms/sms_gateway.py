"""Stand-in for the SMS gateway: takes each message as an HTTP POST (form fields) on the address given and
writes it to a file (one .txt a message) in the folder given. Usage: sms_gateway.py HOST PORT FOLDER"""
import http.server
import os
import sys
import time


class Handler(http.server.BaseHTTPRequestHandler):
    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        with open(os.path.join(sys.argv[3], "%d.txt" % time.time_ns()), "wb") as f:
            f.write(body)
        self.send_response(200)
        self.end_headers()
        self.wfile.write(b"OK")


os.makedirs(sys.argv[3], exist_ok=True)
http.server.HTTPServer((sys.argv[1], int(sys.argv[2])), Handler).serve_forever()
