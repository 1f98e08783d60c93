#!/usr/bin/env python3
"""Stand-in for the WellaVia update server (Python 3 standard library only).

WellaVia.Console.exe (CheckForUpdates.cs) asks it whether a newer version of a
product exists, at the address in the appSettings value "UpdateServerUrl" of
WellaVia.Console.exe.config:

    GET /check?product=Elvivia&major=1&build=2007

and gets an XML document whose <update file="..." url="..."/> elements are what
DownloadUpdates.cs downloads into the Updates folder (no <update> means no updates):

    <updates product="Elvivia" major="1" build="2008">
      <update file="WellaVia.UI.dll" url="http://127.0.0.1:8470/files/Elvivia/1.2008/WellaVia.UI.dll"/>
    </updates>

The files come from a folder laid out as <folder>/<product>/<major>.<build>/...:
every file of every version folder newer than the asked version is listed
(path relative to its version folder; a file in several newer versions is taken
from the newest) and served under /files/<product>/<major>.<build>/<path>.

    python3 stubs/update-server.py [--host 127.0.0.1] [--port 8470] <folder>
"""

import argparse
import os
import sys
import urllib.parse
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from xml.sax.saxutils import quoteattr

DEFAULT_PORT = 8470


def parse_version(name):
    """'1.2008' -> (1, 2008); None for a folder that is not a version."""
    parts = name.split(".")
    if len(parts) != 2 or not all(part.isdigit() for part in parts):
        return None
    return int(parts[0]), int(parts[1])


def newer_files(root, product, version):
    """{relative path: (version folder name, absolute path)} of the versions newer than version."""
    product_folder = os.path.join(root, product)
    versions = []
    if os.path.isdir(product_folder):
        for name in os.listdir(product_folder):
            folder_version = parse_version(name)
            if folder_version is not None and folder_version > version and os.path.isdir(os.path.join(product_folder, name)):
                versions.append((folder_version, name))
    files = {}
    for _, name in sorted(versions):  # oldest first: a newer version overrides the same path
        version_folder = os.path.join(product_folder, name)
        for directory, _, file_names in os.walk(version_folder):
            for file_name in file_names:
                path = os.path.join(directory, file_name)
                relative = os.path.relpath(path, version_folder).replace(os.sep, "/")
                files[relative] = (name, path)
    newest = max(versions)[1] if versions else None
    return files, newest


class UpdateRequestHandler(BaseHTTPRequestHandler):
    root = "."

    def do_GET(self):
        url = urllib.parse.urlsplit(self.path)
        if url.path == "/check":
            self.check(urllib.parse.parse_qs(url.query))
        elif url.path.startswith("/files/"):
            self.send_file(urllib.parse.unquote(url.path[len("/files/"):]))
        else:
            self.send_error(404)

    def check(self, query):
        try:
            product = query["product"][0]
            version = (int(query["major"][0]), int(query["build"][0]))
        except (KeyError, ValueError):
            self.send_error(400, "expected ?product=<name>&major=<n>&build=<n>")
            return
        if "/" in product or "\\" in product or product in ("", ".", ".."):
            self.send_error(400, "bad product")
            return
        files, newest = newer_files(self.root, product, version)
        base = "http://%s" % (self.headers.get("Host") or "%s:%d" % self.server.server_address[:2])
        major, build = parse_version(newest) if newest else version
        lines = ['<?xml version="1.0" encoding="utf-8"?>',
                 "<updates product=%s major=\"%d\" build=\"%d\">" % (quoteattr(product), major, build)]
        for relative in sorted(files):
            name = files[relative][0]
            file_url = "%s/files/%s" % (base, urllib.parse.quote("%s/%s/%s" % (product, name, relative)))
            lines.append("  <update file=%s url=%s/>" % (quoteattr(relative), quoteattr(file_url)))
        lines.append("</updates>")
        self.send_body("\n".join(lines).encode("utf-8") + b"\n", "text/xml; charset=utf-8")

    def send_file(self, relative):
        root = os.path.realpath(self.root)
        path = os.path.realpath(os.path.join(root, relative))
        if not path.startswith(root + os.sep) or not os.path.isfile(path):
            self.send_error(404)
            return
        with open(path, "rb") as stream:
            self.send_body(stream.read(), "application/octet-stream")

    def send_body(self, body, content_type):
        self.send_response(200)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


def main():
    parser = argparse.ArgumentParser(description="Stand-in for the WellaVia update server.")
    parser.add_argument("--host", default="127.0.0.1")
    parser.add_argument("--port", type=int, default=DEFAULT_PORT)
    parser.add_argument("folder", help="holds <product>/<major>.<build>/<files>")
    arguments = parser.parse_args()
    if not os.path.isdir(arguments.folder):
        parser.error("no folder %s" % arguments.folder)
    UpdateRequestHandler.root = arguments.folder
    server = ThreadingHTTPServer((arguments.host, arguments.port), UpdateRequestHandler)
    print("update server on http://%s:%d/check serving %s" % (arguments.host, arguments.port, os.path.abspath(arguments.folder)), file=sys.stderr)
    try:
        server.serve_forever()
    except KeyboardInterrupt:
        pass


if __name__ == "__main__":
    main()
