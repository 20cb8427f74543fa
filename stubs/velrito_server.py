#!/usr/bin/env python3
# Stand-in for the velrito document server: the SOAP services session, object and filingAssistant
# that the filing assistant calls (../shared/design.md), with objects in memory and their content
# under STORE/<user>/...  Usage: velrito_server.py PORT STORE USER:PASSWORD...
import base64, itertools, os, sys, threading, uuid
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from xml.sax.saxutils import escape

NS = 'http://velrito.com/api/service/1.0'
SOAP = 'http://schemas.xmlsoap.org/soap/envelope/'
# file extension -> (form, action) that the filingAssistant service offers for such a document
TABLE = {'.txt': ('Notiz', 'Ablegen'), '.pdf': ('Rechnung', 'Freigeben'), '.jpg': ('Foto', 'Verschlagworten')}

store = sys.argv[2]
accounts = dict(account.split(':', 1) for account in sys.argv[3:])
sessions, objects, inbox = {}, {}, {}
ids = itertools.count(1)
lock = threading.Lock()


def decode(element):
    value = element.findtext('value')
    return {'string': str, 'long': int, 'double': float, 'boolean': lambda text: text == 'true'}[element.tag](value)


def entries(element):
    return {entry.findtext('key'): decode(entry[1]) for entry in element}


def properties(values):
    return ''.join('<properties><key>%s</key>%s</properties>' % (escape(key), encode(value)) for key, value in values.items())


def encode(value):
    if isinstance(value, dict):
        return '<map>%s</map>' % properties(value)
    kind = 'long' if isinstance(value, int) else 'string'
    return '<%s><value>%s</value></%s>' % (kind, escape(str(value)), kind)


def user_of(sessionId):
    if sessionId not in sessions:
        raise ValueError('Unbekannte Sitzung')
    return sessions[sessionId]


def owned(user, objectId):
    if objects.get(objectId, {}).get('owner') != user:
        raise ValueError('Unbekanntes Objekt %s' % objectId)
    return objects[objectId]


def path(objectId):
    item = objects[objectId]
    parent = os.path.join(store, item['owner']) if item['parent'] is None else path(item['parent'])
    return os.path.join(parent, item['name'])


def add(owner, parent, name, folder):
    objectId = next(ids)
    objects[objectId] = {'owner': owner, 'parent': parent, 'name': name, 'folder': folder}
    if folder:
        os.makedirs(path(objectId))
    else:
        open(path(objectId), 'wb').close()
    return objectId


def login(args):
    user = args['arg0'].text
    if user not in accounts or accounts[user] != args['arg1'].text:
        raise ValueError('Benutzername oder Passwort falsch')
    sessionId = uuid.uuid4().hex
    sessions[sessionId] = user
    return '<return>%s</return>' % sessionId


def create(args):
    user = user_of(args['arg0'].text)
    request = entries(args['arg1'])
    if not owned(user, request.get('parent'))['folder']:
        raise ValueError('Kein Ordner: %s' % request['parent'])
    return '<return>%d</return>' % add(user, request['parent'], request['name'], request.get('folder', False))


def upload(args):
    objectId = int(args['arg1'].text)
    owned(user_of(args['arg0'].text), objectId)
    with open(path(objectId), 'r+b') as content:
        content.seek(int(args['arg2'].text))
        content.truncate()
        content.write(base64.b64decode(args['arg3'].text or ''))
    return ''


def config(args):
    return '<return><config>%s</config></return>' % properties({'target': inbox[user_of(args['arg0'].findtext('sessionId'))]})


def offers(args, column, element):
    user = user_of(args['arg0'].findtext('sessionId'))
    found = ''
    for item in args['arg0'].findall('objects/properties/*'):
        objectId = decode(item)
        extension = os.path.splitext(owned(user, objectId)['name'])[1].lower()
        if extension in TABLE:
            found += encode({'id': objectId, 'name': TABLE[extension][column]})
    return '<return><%s><properties>%s</properties></%s></return>' % (element, found, element)


SERVICES = {
    'session': {'login': login},
    'object': {'create': create, 'upload': upload},
    'filingAssistant': {'config': config, 'forms': lambda args: offers(args, 0, 'forms'), 'actions': lambda args: offers(args, 1, 'actions')},
}


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        envelope = ET.fromstring(self.rfile.read(int(self.headers['Content-Length'])))
        call = envelope.find('{%s}Body' % SOAP)[0]
        operation = call.tag.split('}')[-1]
        try:
            with lock:
                answer = SERVICES[self.path.rsplit('/', 1)[-1]][operation]({arg.tag: arg for arg in call})
            status, body = 200, '<v:%sResponse xmlns:v="%s">%s</v:%sResponse>' % (operation, NS, answer, operation)
        except Exception as error:
            status, body = 500, '<soap:Fault><faultcode>soap:Server</faultcode><faultstring>%s</faultstring><detail/></soap:Fault>' % escape(str(error))
        data = ('<?xml version="1.0" encoding="utf-8"?><soap:Envelope xmlns:soap="%s"><soap:Body>%s</soap:Body></soap:Envelope>' % (SOAP, body)).encode()
        self.send_response(status)
        self.send_header('Content-Type', 'text/xml; charset=utf-8')
        self.send_header('Content-Length', str(len(data)))
        self.end_headers()
        self.wfile.write(data)


for user in accounts:
    inbox[user] = add(user, None, 'Eingang', True)
ThreadingHTTPServer(('127.0.0.1', int(sys.argv[1])), Handler).serve_forever()
