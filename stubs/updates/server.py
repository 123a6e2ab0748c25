#!/usr/bin/env python3
"""Stand-in for the product's update server, which can't be had on this machine.

A small HTTP server (standard library only) on 127.0.0.1 that the program reaches as its HTTP
proxy (http_proxy), so every URL stays as the code writes it. It serves the file that the URL's
host, path and query name under ROOT: http://host/a/b?c=d is ROOT/host/a/b/c=d. A missing file
gives 404.

    python3 stubs/updates/server.py ROOT [--port N]
"""
import argparse
import http.server
import os
import shutil
import urllib.parse


class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        url = urllib.parse.urlsplit(self.path)
        host = url.hostname or self.headers.get('Host', '').split(':')[0]
        parts = [host] + [urllib.parse.unquote(p) for p in url.path.split('/') if p]
        if url.query:
            parts.append(urllib.parse.unquote(url.query))
        if any(p in ('', '.', '..') for p in parts):
            self.send_error(404)
            return
        path = os.path.join(self.server.root, *parts)
        if not os.path.isfile(path):
            self.send_error(404)
            return
        self.send_response(200)
        self.send_header('Content-Length', str(os.path.getsize(path)))
        self.send_header('Content-Type', 'application/octet-stream')
        self.end_headers()
        with open(path, 'rb') as f:
            shutil.copyfileobj(f, self.wfile)


def main():
    parser = argparse.ArgumentParser(description='update server stand-in, reached as an HTTP proxy')
    parser.add_argument('root')
    parser.add_argument('--port', type=int, default=8080)
    args = parser.parse_args()
    server = http.server.ThreadingHTTPServer(('127.0.0.1', args.port), Handler)
    server.root = os.path.abspath(args.root)
    print('listening on 127.0.0.1:%d' % server.server_address[1], flush=True)
    try:
        server.serve_forever()
    except KeyboardInterrupt:
        pass


if __name__ == '__main__':
    main()
