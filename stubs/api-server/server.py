#!/usr/bin/env python3
"""Stand-in for the program's web API, on 127.0.0.1 only.

GET  /api/updates      -> {"LatestVersion": ..., "DownloadURL": ...} from the arguments
POST /api/charts       -> checks a chart (a UniqueId and its daily figures) and keeps it;
                          200 with a message, or 400 with what is wrong
GET  /api/charts/<id>  -> the chart kept under that id, or 404

Usage: python3 server.py [--port 5080] [--latest-version 6] [--download-url URL]
"""
import argparse, datetime, json
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

charts = {}


def check_chart(chart):
    if not isinstance(chart, dict):
        return "the chart is not an object"
    if not isinstance(chart.get("UniqueId"), str) or not chart["UniqueId"].strip():
        return "the chart has no UniqueId"
    days = chart.get("Days")
    if not isinstance(days, list):
        return "the chart has no daily figures"
    for day in days:
        try:
            datetime.date.fromisoformat(day["Date"])
        except (TypeError, KeyError, ValueError):
            return "a day has no valid Date"
        if not isinstance(day.get("Words"), int) or day["Words"] < 0:
            return "a day has no valid Words"
    return None


class Handler(BaseHTTPRequestHandler):
    def answer(self, status, body):
        data = json.dumps(body).encode()
        self.send_response(status)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_GET(self):
        if self.path == "/api/updates":
            self.answer(200, {"LatestVersion": self.server.latest_version, "DownloadURL": self.server.download_url})
        elif self.path.startswith("/api/charts/") and self.path[len("/api/charts/"):] in charts:
            self.answer(200, charts[self.path[len("/api/charts/"):]])
        else:
            self.answer(404, {"Status": 404, "Message": "not found"})

    def do_POST(self):
        if self.path != "/api/charts":
            return self.answer(404, {"Status": 404, "Message": "not found"})
        try:
            chart = json.loads(self.rfile.read(int(self.headers.get("Content-Length", 0))))
        except ValueError:
            chart = None
        problem = check_chart(chart)
        if problem:
            return self.answer(400, {"Status": 400, "Message": problem})
        charts[chart["UniqueId"]] = chart
        self.answer(200, {"Status": 200, "Message": "chart %s kept with %d days" % (chart["UniqueId"], len(chart["Days"]))})


if __name__ == "__main__":
    parser = argparse.ArgumentParser()
    parser.add_argument("--port", type=int, default=5080)
    parser.add_argument("--latest-version", default="6")
    parser.add_argument("--download-url", default="http://127.0.0.1:5080/download")
    args = parser.parse_args()
    server = ThreadingHTTPServer(("127.0.0.1", args.port), Handler)
    server.latest_version, server.download_url = args.latest_version, args.download_url
    server.serve_forever()
