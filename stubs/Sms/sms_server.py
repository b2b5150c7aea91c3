#!/usr/bin/env python3
"""Stand-in for the SMS gateway the app posts to (web.config `mobile_url`, see 001_Car/src/sms.cs).

Usage: python3 sms_server.py [PORT] [LOGFILE]   (defaults 8025 and stubs/Sms/messages.log; env SMS_LOG)
Serves 127.0.0.1:PORT. Each POST of `account=..&password=..&mobile=..&content=..` (form-encoded UTF-8)
is appended to LOGFILE as one JSON line, printed, and answered 200 with a short body.
"""
import json, os, sys, time
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qsl

PORT = int(sys.argv[1]) if len(sys.argv) > 1 else 8025
LOG = sys.argv[2] if len(sys.argv) > 2 else os.environ.get(
    "SMS_LOG", os.path.join(os.path.dirname(os.path.abspath(__file__)), "messages.log"))


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length") or 0)).decode("utf-8", "replace")
        msg = dict(parse_qsl(body, keep_blank_values=True))
        msg.update(path=self.path, time=time.strftime("%Y-%m-%d %H:%M:%S"))
        line = json.dumps(msg, ensure_ascii=False)
        with open(LOG, "a", encoding="utf-8") as f:
            f.write(line + "\n")
        print(line, flush=True)
        answer = b"OK"
        self.send_response(200)
        self.send_header("Content-Type", "text/plain; charset=utf-8")
        self.send_header("Content-Length", str(len(answer)))
        self.end_headers()
        self.wfile.write(answer)


if __name__ == "__main__":
    HTTPServer(("127.0.0.1", PORT), Handler).serve_forever()
