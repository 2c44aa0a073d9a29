"""Stand-in for the BelsaVia update site (http://updates.example/update/<ring>/ in ZalraVex): serves a folder
on 127.0.0.1, also to requests sent to it as an HTTP proxy (absolute URIs), so that with http_proxy pointing
here the code's fixed address reaches the folder.  Usage: python3 site.py FOLDER PORT"""
import functools
import http.server
import sys
import urllib.parse


class Handler(http.server.SimpleHTTPRequestHandler):
    def translate_path(self, path):
        return super().translate_path(urllib.parse.urlsplit(path).path)


folder, port = sys.argv[1], int(sys.argv[2])
http.server.ThreadingHTTPServer(("127.0.0.1", port), functools.partial(Handler, directory=folder)).serve_forever()
