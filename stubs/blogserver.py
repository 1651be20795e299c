#!/usr/bin/env python3
"""Stand-in blog server for trying the client on this machine: it replaces the blog hosts the
client talks to (MetaWeblog over XML-RPC, the BlogX editing web service over SOAP 1.1), their
blog pages with an RSD link, and the ping servers, which reach it through http_proxy. It keeps
what it receives in memory; GET /state dumps it as JSON.

    python3 stubs/blogserver.py PORT [--user U] [--password P] [--blog ID=NAME ...] [--category C ...]
"""
import argparse
import base64
import itertools
import json
import urllib.parse
import xml.etree.ElementTree as ElementTree
import xmlrpc.client
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from xmlrpc.server import SimpleXMLRPCDispatcher

SOAP_NS = "http://schemas.xmlsoap.org/soap/envelope/"
BLOGX_NS = "http://www.simplegeek.com"


class Blogs:
    def __init__(self, options):
        self.options = options
        self.base = "http://127.0.0.1:%d" % options.port
        self.posts = {}
        self.media = {}
        self.pings = []
        self.ids = itertools.count(1)

    def check(self, user, password):
        if (user, password) != (self.options.user, self.options.password):
            raise xmlrpc.client.Fault(403, "用户名或密码不正确")

    # XML-RPC methods
    def getUsersBlogs(self, appkey, user, password):
        self.check(user, password)
        return [{"blogid": blogid, "blogName": name, "url": self.base + "/"}
                for blogid, name in self.options.blogs]

    def getCategories(self, blogid, user, password):
        self.check(user, password)
        return [{"description": c, "title": c, "htmlUrl": self.base + "/", "rssUrl": self.base + "/"}
                for c in self.options.categories]

    def newPost(self, blogid, user, password, struct, publish):
        self.check(user, password)
        postid = str(next(self.ids))
        self.posts[postid] = dict(self.plain(struct), postid=postid, blogid=blogid, publish=publish)
        return postid

    def editPost(self, postid, user, password, struct, publish):
        self.check(user, password)
        if postid not in self.posts:
            raise xmlrpc.client.Fault(404, "找不到文章 %s" % postid)
        self.posts[postid].update(self.plain(struct), publish=publish, edits=self.posts[postid].get("edits", 0) + 1)
        return True

    def getPost(self, postid, user, password):
        self.check(user, password)
        if postid not in self.posts:
            raise xmlrpc.client.Fault(404, "找不到文章 %s" % postid)
        return self.posts[postid]

    def getRecentPosts(self, blogid, user, password, count):
        self.check(user, password)
        posts = [p for p in self.posts.values() if p.get("blogid") == blogid]
        return list(reversed(posts))[:int(count)]

    def newMediaObject(self, blogid, user, password, struct):
        self.check(user, password)
        path = "/media/%d/%s" % (next(self.ids), urllib.parse.quote(struct["name"]))
        self.media[path] = (struct["type"], struct["bits"].data)
        return {"url": self.base + path}

    def ping(self, host, name, url):
        self.pings.append({"host": host, "name": name, "url": url})
        return {"flerror": False, "message": "Thanks for the ping."}

    # BlogX editing service
    def blogx(self, call, args):
        if call == "CanEdit":
            return "true" if (args["username"], args["password"]) == (self.options.user, self.options.password) else "false"
        self.check(args["username"], args["password"])
        entry = args["entry"]
        post = {"title": entry.get("Title"), "description": entry.get("Content"), "created": entry.get("Created"),
                "categories": [c for c in (entry.get("Categories") or "").split(";") if c], "blogx": True}
        if call == "CreateEntry":
            post["postid"] = str(next(self.ids))
            self.posts[post["postid"]] = post
            return post["postid"]
        for postid, old in self.posts.items():
            if old.get("blogx") and old["created"] == post["created"]:
                old.update(post, postid=postid, edits=old.get("edits", 0) + 1)
                return postid
        return "not found"

    @staticmethod
    def plain(struct):
        struct = dict(struct)
        if "dateCreated" in struct:
            struct["dateCreated"] = struct["dateCreated"].value
        return struct

    def page(self):
        items = "".join("<li>%s</li>" % p.get("title") for p in self.posts.values())
        return ('<html><head><title>Blog</title><link rel="EditURI" type="application/rsd+xml" title="RSD" '
                'href="%s/rsd.xml" /></head><body><ul>%s</ul></body></html>' % (self.base, items))

    def rsd(self):
        return ('<?xml version="1.0"?><rsd version="1.0"><service><engineName>stand-in</engineName><apis>'
                '<api name="MetaWeblog" preferred="true" apiLink="%s/xmlrpc" blogID="%s" /></apis></service></rsd>'
                % (self.base, self.options.blogs[0][0]))


class Handler(BaseHTTPRequestHandler):
    def target(self):
        url = urllib.parse.urlsplit(self.path)
        return url.netloc or "127.0.0.1:%d" % self.server.blogs.options.port, url.path or "/"

    def reply(self, status, body, kind="text/xml; charset=utf-8"):
        if isinstance(body, str):
            body = body.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", kind)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def do_GET(self):
        blogs = self.server.blogs
        host, path = self.target()
        if path == "/state":
            state = {"posts": blogs.posts, "media": {k: {"type": t, "size": len(b)} for k, (t, b) in blogs.media.items()},
                     "pings": blogs.pings}
            self.reply(200, json.dumps(state, ensure_ascii=False, default=str), "application/json; charset=utf-8")
        elif path == "/rsd.xml":
            self.reply(200, blogs.rsd())
        elif path in blogs.media:
            kind, data = blogs.media[path]
            self.reply(200, data, kind)
        else:
            self.reply(200, blogs.page(), "text/html; charset=utf-8")

    def do_POST(self):
        blogs = self.server.blogs
        host, path = self.target()
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        if path.lower().endswith(".asmx"):
            self.soap(body)
            return
        dispatcher = SimpleXMLRPCDispatcher(allow_none=True, encoding="utf-8")
        for name in ("getUsersBlogs", "getCategories", "newPost", "editPost", "getPost", "getRecentPosts",
                     "newMediaObject"):
            dispatcher.register_function(getattr(blogs, name), "metaWeblog." + name)
        dispatcher.register_function(blogs.getUsersBlogs, "blogger.getUsersBlogs")
        dispatcher.register_function(lambda name, url: blogs.ping(host, name, url), "weblogUpdates.ping")
        self.reply(200, dispatcher._marshaled_dispatch(body))

    def soap(self, body):
        call = ElementTree.fromstring(body).find("{%s}Body" % SOAP_NS)[0]
        name = call.tag.split("}")[-1]
        args = {}
        for child in call:
            local = child.tag.split("}")[-1]
            args[local] = {c.tag.split("}")[-1]: c.text for c in child} if len(child) else child.text
        try:
            result = self.server.blogs.blogx(name, args)
        except xmlrpc.client.Fault as fault:
            self.reply(500, '<soap:Envelope xmlns:soap="%s"><soap:Body><soap:Fault><faultcode>soap:Client</faultcode>'
                       '<faultstring>%s</faultstring></soap:Fault></soap:Body></soap:Envelope>' % (SOAP_NS, fault.faultString))
            return
        self.reply(200, '<?xml version="1.0" encoding="utf-8"?><soap:Envelope xmlns:soap="%s"><soap:Body>'
                   '<%sResponse xmlns="%s"><%sResult>%s</%sResult></%sResponse></soap:Body></soap:Envelope>'
                   % (SOAP_NS, name, BLOGX_NS, name, result, name, name))

    def log_message(self, format, *args):
        pass


def main():
    parser = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    parser.add_argument("port", type=int)
    parser.add_argument("--user", default="jane")
    parser.add_argument("--password", default="secret")
    parser.add_argument("--blog", action="append", dest="blogs", help="ID=NAME")
    parser.add_argument("--category", action="append", dest="categories")
    options = parser.parse_args()
    options.blogs = [tuple(b.split("=", 1)) for b in options.blogs or ["1=日记", "2=旅行"]]
    options.categories = options.categories or ["生活", "技术", "旅行"]
    server = ThreadingHTTPServer(("127.0.0.1", options.port), Handler)
    server.blogs = Blogs(options)
    server.serve_forever()


if __name__ == "__main__":
    main()
