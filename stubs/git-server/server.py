# Stand-in for a git hosting server that asks for a login (none can be had here): serves the bare repositories
# of a folder over HTTP on 127.0.0.1 through Debian's `git http-backend`, and lets in only requests whose
# Basic login carries the token as password. /tokens is the page where a user would make a token.
# Usage: python3 server.py <repositories folder> <port> <token>
import base64, os, subprocess, sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

root, port, token = sys.argv[1], int(sys.argv[2]), sys.argv[3]


class GitHandler(BaseHTTPRequestHandler):
    def body(self):
        if self.headers.get("Transfer-Encoding", "").lower() != "chunked":
            return self.rfile.read(int(self.headers.get("Content-Length") or 0))
        data = b""
        while (size := int(self.rfile.readline().split(b";")[0], 16)) > 0:
            data += self.rfile.read(size)
            self.rfile.readline()
        self.rfile.readline()
        return data

    def handle_git(self):
        path, _, query = self.path.partition("?")
        if path == "/tokens":
            return self.reply(200, {"Content-Type": "text/plain"}, b"Ask the server's owner for a token.\n")
        login = self.headers.get("Authorization", "")
        if not login.startswith("Basic ") or base64.b64decode(login[6:]).decode().partition(":")[2] != token:
            return self.reply(401, {"WWW-Authenticate": 'Basic realm="git"'}, b"")
        env = dict(os.environ, GIT_PROJECT_ROOT=root, GIT_HTTP_EXPORT_ALL="1", PATH_INFO=path, QUERY_STRING=query,
                   REQUEST_METHOD=self.command, CONTENT_TYPE=self.headers.get("Content-Type", ""), REMOTE_USER="user")
        data = self.body()
        env["CONTENT_LENGTH"] = str(len(data))
        output = subprocess.run(["git", "http-backend"], input=data, env=env, capture_output=True).stdout
        head, _, content = output.partition(b"\r\n\r\n")
        headers = dict(line.split(": ", 1) for line in head.decode().split("\r\n") if ": " in line)
        self.reply(int(headers.pop("Status", "200").split()[0]), headers, content)

    def reply(self, status, headers, content):
        self.send_response(status)
        for name, value in headers.items():
            self.send_header(name, value)
        self.send_header("Content-Length", str(len(content)))
        self.end_headers()
        self.wfile.write(content)

    do_GET = do_POST = handle_git


ThreadingHTTPServer(("127.0.0.1", port), GitHandler).serve_forever()
