# Stand-in for the FTP server that the site copies batch files to (BLLClientLedger.CopyFiletoServer, settings ftp_*),
# and for the exchange file site the LDSifiService imports fetch from (settings SifiFtp*): a small FTP server on
# 127.0.0.1 that takes one login (user and password on the command line), stores each uploaded file (STOR) in a folder
# and serves the folder's files (RETR, below the folder CWD names). Usage: ftp_sink.py HOST PORT FOLDER USER PASSWORD
import os, socket, socketserver, sys, threading

host, port, folder, user, password = sys.argv[1], int(sys.argv[2]), sys.argv[3], sys.argv[4], sys.argv[5]
os.makedirs(folder, exist_ok=True)


class Session(socketserver.StreamRequestHandler):
    def reply(self, text):
        self.wfile.write((text + "\r\n").encode())

    def handle(self):
        self.reply("220 ready")
        name, logged, passive, cwd = "", False, None, ""
        for raw in self.rfile:
            command, _, arg = raw.decode(errors="replace").strip().partition(" ")
            command = command.upper()
            if command == "USER":
                name = arg
                self.reply("331 password please")
            elif command == "PASS":
                logged = name == user and arg == password
                self.reply("230 logged in" if logged else "530 login incorrect")
            elif not logged:
                self.reply("530 log in first")
            elif command == "PWD":
                self.reply('257 "/%s"' % cwd)
            elif command == "CWD":
                cwd = os.path.normpath(os.path.join(cwd, arg.lstrip("/")) if not arg.startswith("/") else arg.lstrip("/")).lstrip("./")
                self.reply("250 ok")
            elif command in ("TYPE", "OPTS", "MODE", "STRU"):
                self.reply("200 ok")
            elif command == "RETR" and passive:
                path = os.path.realpath(os.path.join(folder, arg.lstrip("/") if arg.startswith("/") else os.path.join(cwd, arg)))
                if not path.startswith(os.path.realpath(folder) + os.sep) or not os.path.isfile(path):
                    self.reply("550 no such file")
                    continue
                self.reply("150 sending the file")
                data, _ = passive.accept()
                with open(path, "rb") as f:
                    data.sendall(f.read())
                data.close()
                passive.close()
                passive = None
                self.reply("226 sent")
            elif command == "PASV":
                passive = socket.socket()
                passive.bind((host, 0))
                passive.listen(1)
                p = passive.getsockname()[1]
                self.reply("227 Entering Passive Mode (%s,%d,%d)" % (host.replace(".", ","), p // 256, p % 256))
            elif command == "STOR" and passive:
                self.reply("150 send the file")
                data, _ = passive.accept()
                with open(os.path.join(folder, os.path.basename(arg)), "wb") as f:
                    while True:
                        chunk = data.recv(65536)
                        if not chunk:
                            break
                        f.write(chunk)
                data.close()
                passive.close()
                passive = None
                self.reply("226 stored")
            elif command == "QUIT":
                self.reply("221 bye")
                return
            else:
                self.reply("502 not served")


class Server(socketserver.ThreadingMixIn, socketserver.TCPServer):
    allow_reuse_address = True
    daemon_threads = True


Server((host, port), Session).serve_forever()
