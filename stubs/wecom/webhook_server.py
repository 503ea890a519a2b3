#!/usr/bin/env python3
"""Stand-in for the WeCom group-robot webhook (not the real service): a small HTTP server on a
loopback port that takes POST /cgi-bin/webhook/send?key=KEY for the keys given at its start.

A text or markdown message with non-empty content is appended as one JSON line to DIR/KEY.jsonl
and answered errcode 0; an unknown key, another message type or an empty content gets the
errcode the service gives for it.

    python3 webhook_server.py --port 18080 --dir DIR --keys KEY[,KEY...]
"""
import argparse
import json
import os
from http.server import ThreadingHTTPServer, BaseHTTPRequestHandler
from urllib.parse import urlparse, parse_qs


def check(keys, path, body):
    """Returns the errcode and errmsg for one request."""
    url = urlparse(path)
    key = parse_qs(url.query).get('key', [''])[0]
    if url.path != '/cgi-bin/webhook/send' or key not in keys:
        return key, 93000, 'invalid webhook url'
    try:
        msg = json.loads(body.decode('utf-8'))
    except ValueError:
        return key, 40008, 'invalid message type'
    msgtype = msg.get('msgtype') if isinstance(msg, dict) else None
    if msgtype not in ('text', 'markdown'):
        return key, 40008, 'invalid message type'
    part = msg.get(msgtype)
    if not isinstance(part, dict) or not part.get('content'):
        return key, 44004, 'empty content'
    return key, 0, 'ok'


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        body = self.rfile.read(int(self.headers.get('Content-Length') or 0))
        key, errcode, errmsg = check(self.server.keys, self.path, body)
        if errcode == 0:
            with open(os.path.join(self.server.dir, key + '.jsonl'), 'a', encoding='utf-8') as f:
                f.write(json.dumps(json.loads(body.decode('utf-8')), ensure_ascii=False) + '\n')
        reply = json.dumps({'errcode': errcode, 'errmsg': errmsg}).encode('utf-8')
        self.send_response(200)
        self.send_header('Content-Type', 'application/json')
        self.send_header('Content-Length', str(len(reply)))
        self.end_headers()
        self.wfile.write(reply)


def main():
    ap = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    ap.add_argument('--host', default='127.0.0.1')
    ap.add_argument('--port', type=int, default=18080)
    ap.add_argument('--dir', required=True, help='folder of the received messages, KEY.jsonl each')
    ap.add_argument('--keys', required=True, help='the group keys it serves, comma separated')
    args = ap.parse_args()
    os.makedirs(args.dir, exist_ok=True)
    server = ThreadingHTTPServer((args.host, args.port), Handler)
    server.keys = set(k for k in args.keys.split(',') if k)
    server.dir = args.dir
    server.serve_forever()


if __name__ == '__main__':
    main()
