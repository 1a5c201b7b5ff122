#!/usr/bin/env python3
"""Stand-in for the WelroLia rules engine's SOAP adapter service.

The real service is a rules-engine server that commands other machines; it is not rebuilt here.
This plain stand-in speaks the same SOAP 1.1 binding (WelroLiaServiceSoapBinding, namespace
urn:SoapAdapterInterfaceUrn, RPC style, empty SOAPAction) that IxleVan.SOAP.SOAPInterface
(a SoapHttpClientProtocol) uses, with its four operations:
  processTaskEvent(xmlEventstring, persistent, durable)  stores the packet under the name of its
                                                         root connector/adapter element
  processActionStatusEvent(adapterId, xmlRegisterstring) stores the packet under adapterId
  queryActionEvent(adapterId)   returns and removes the oldest packet stored for adapterId ("" if none)
  queryActionEvents(adapterId)  returns all packets stored for adapterId, concatenated, kept
Packets live in memory only. Every call is appended as one JSON line {"op", "args"} to the log
file $SOAP_STANDIN_LOG (default: soap_standin.log next to this script). Unknown operations and
unparsable XML get a SOAP Fault (HTTP 500). Listens on 127.0.0.1 only, any request path.
Start: python3 stubs/soap_standin.py &
"""
import json
import os
import threading
import xml.etree.ElementTree as ET
from collections import defaultdict, deque
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from xml.sax.saxutils import escape

HOST = "127.0.0.1"
PORT = 8731
NS = "urn:SoapAdapterInterfaceUrn"
SOAP_ENV = "http://schemas.xmlsoap.org/soap/envelope/"
LOG = os.environ.get("SOAP_STANDIN_LOG") or os.path.join(
    os.path.dirname(os.path.abspath(__file__)), "soap_standin.log")

queues = defaultdict(deque)  # adapter name -> packets, oldest first
lock = threading.Lock()


class SoapFault(Exception):
    pass


def local(tag):
    return tag.rsplit("}", 1)[-1]


def packet_owner(packet):
    try:
        root = ET.fromstring(packet)
    except ET.ParseError as e:
        raise SoapFault("packet is not XML: %s" % e)
    if local(root.tag).lower() not in ("connector", "adapter"):
        raise SoapFault("packet root is <%s>, not connector or adapter" % local(root.tag))
    return root.get("name", "")


def process_task_event(packet, persistent="", durable=""):
    owner = packet_owner(packet)
    queues[owner].append(packet)
    return "OK: event stored for " + owner


def process_action_status_event(adapter_id, packet=""):
    queues[adapter_id].append(packet)
    return "OK: status stored for " + adapter_id


def query_action_event(adapter_id):
    q = queues.get(adapter_id)
    return q.popleft() if q else ""


def query_action_events(adapter_id):
    return "".join(queues.get(adapter_id, ()))


OPERATIONS = {
    "processTaskEvent": process_task_event,
    "processActionStatusEvent": process_action_status_event,
    "queryActionEvent": query_action_event,
    "queryActionEvents": query_action_events,
}


def handle(body):
    """Returns (HTTP status, response envelope) for one request body."""
    try:
        env = ET.fromstring(body)
        soap_body = next((c for c in env if local(c.tag) == "Body"), None)
        call = next(iter(soap_body), None) if soap_body is not None else None
        if call is None:
            raise SoapFault("no operation element in the SOAP Body")
        op, args = local(call.tag), [a.text or "" for a in call]
        with lock:
            with open(LOG, "a", encoding="utf-8") as f:
                f.write(json.dumps({"op": op, "args": args}) + "\n")
            if op not in OPERATIONS:
                raise SoapFault("unknown operation " + op)
            try:
                result = OPERATIONS[op](*args)
            except TypeError:
                raise SoapFault("wrong number of arguments for " + op)
        content = ('<%sResponse xmlns="%s"><return>%s</return></%sResponse>'
                   % (op, NS, escape(result), op))
        status = 200
    except (ET.ParseError, SoapFault) as e:
        # A body fault carries <detail>; without it the .NET client reports a header fault.
        content = ('<soap:Fault><faultcode>soap:Client</faultcode><faultstring>%s</faultstring>'
                   '<detail/></soap:Fault>' % escape(str(e)))
        status = 500
    return status, ('<?xml version="1.0" encoding="utf-8"?><soap:Envelope xmlns:soap="%s">'
                    '<soap:Body>%s</soap:Body></soap:Envelope>' % (SOAP_ENV, content))


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length") or 0))
        status, reply = handle(body)
        data = reply.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", "text/xml; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def log_message(self, *args):
        pass


if __name__ == "__main__":
    ThreadingHTTPServer((HOST, PORT), Handler).serve_forever()
