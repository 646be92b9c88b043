"""Stand-in for the bounce mailbox (MailReading): a POP3 server serving the .eml files of a folder, by name, to one
login; DELE removes a file at QUIT. Usage: pop3_box.py HOST PORT FOLDER USER PASSWORD"""
import os, socketserver, sys

host, port, folder, user, password = sys.argv[1], int(sys.argv[2]), sys.argv[3], sys.argv[4], sys.argv[5]
os.makedirs(folder, exist_ok=True)


class Session(socketserver.StreamRequestHandler):
    def say(self, *lines):
        self.wfile.write(b"".join(line.encode("latin-1") + b"\r\n" for line in lines))

    def handle(self):
        self.say("+OK ready")
        name, files, gone = "", None, set()
        for raw in self.rfile:
            cmd, _, arg = raw.decode("latin-1").strip().partition(" ")
            cmd, n = cmd.upper(), int(arg) if arg.isdigit() else 0
            live = [i for i in range(1, len(files or []) + 1) if i not in gone]
            info = lambda i: "%d %s" % (i, os.path.getsize(files[i - 1]) if cmd == "LIST" else os.path.basename(files[i - 1]))
            if cmd == "CAPA":
                self.say("+OK", "USER", "UIDL", ".")
            elif cmd == "USER":
                name = arg
                self.say("+OK")
            elif cmd == "PASS" and (name, arg) == (user, password):
                files = sorted(os.path.join(folder, f) for f in os.listdir(folder) if f.endswith(".eml"))
                self.say("+OK")
            elif cmd == "QUIT":
                for i in gone:
                    os.remove(files[i - 1])
                return self.say("+OK")
            elif files is None:
                self.say("-ERR invalid login")
            elif cmd == "STAT":
                self.say("+OK %d %d" % (len(live), sum(os.path.getsize(files[i - 1]) for i in live)))
            elif cmd in ("LIST", "UIDL") and not arg:
                self.say("+OK", *map(info, live), ".")
            elif n not in live:
                self.say("-ERR no such message")
            elif cmd in ("LIST", "UIDL"):
                self.say("+OK " + info(n))
            elif cmd == "RETR":
                with open(files[n - 1], "rb") as f:
                    self.say("+OK", *["." * l.startswith(".") + l for l in f.read().decode("latin-1").splitlines()], ".")
            elif cmd == "DELE":
                gone.add(n)
                self.say("+OK")
            else:
                self.say("-ERR unknown command")


socketserver.ThreadingTCPServer.allow_reuse_address = True
socketserver.ThreadingTCPServer((host, port), Session).serve_forever()
