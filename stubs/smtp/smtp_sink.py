"""Stand-in for the mail server: accepts SMTP on the address given and writes each message it is
sent to a file (one .eml a message) in the folder given. Usage: smtp_sink.py HOST PORT FOLDER"""
import asyncore
import os
import sys
import time
import warnings

warnings.simplefilter("ignore", DeprecationWarning)
import smtpd  # noqa: E402  (Python's own SMTP server)


class SinkServer(smtpd.SMTPServer):
    def __init__(self, address, folder):
        super().__init__(address, None, decode_data=False)
        self.folder = folder
        os.makedirs(folder, exist_ok=True)

    def process_message(self, peer, mailfrom, rcpttos, data, **kwargs):
        name = os.path.join(self.folder, "%d-%s.eml" % (time.time_ns(), rcpttos[0].replace("/", "_")))
        with open(name, "wb") as f:
            f.write(("X-Rcpt-To: %s\r\n" % ",".join(rcpttos)).encode())
            f.write(data if isinstance(data, bytes) else data.encode())


if __name__ == "__main__":
    SinkServer((sys.argv[1], int(sys.argv[2])), sys.argv[3])
    asyncore.loop()
