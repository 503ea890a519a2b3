#!/usr/bin/env python3
"""Stand-in for SQL Server (not the real server): a small TDS 7.4 listener on a loopback port
that hands each SQL batch to SQLite, one database file per catalog (the connection's Initial
Catalog) in the data folder.

It takes the integrated (SSPI/NTLM) login that GarleVia's SqlClient sends without checking it,
rewrites the few T-SQL forms the project's queries use (ISNULL, GETDATE, DATEPART, FORMAT) and
answers rows as bigint, float or nvarchar(max). An SQLite error is answered as a server error.

    python3 tds_server.py --port 14330 --data DIR
"""
import argparse
import datetime
import os
import re
import socketserver
import sqlite3
import struct

PRELOGIN, LOGIN7, SQLBATCH, REPLY = 0x12, 0x10, 0x01, 0x04


def b_varchar(text):
    data = text.encode('utf-16-le')
    return bytes([len(text)]) + data


def us_varchar(text):
    return struct.pack('<H', len(text)) + text.encode('utf-16-le')


def done(status=0, count=None, more=False, command=0):
    """DONE token; command 0xC1 marks a SELECT, whose count is not added to rows affected."""
    if count is not None:
        status |= 0x10
    if more:
        status |= 0x01
    return struct.pack('<BHHQ', 0xFD, status, command, count or 0)


def error(message, number=50000):
    body = struct.pack('<iBB', number, 1, 16) + us_varchar(message) + b_varchar('GarleVia') + b_varchar('') + struct.pack('<i', 1)
    return struct.pack('<BH', 0xAA, len(body)) + body


# --- T-SQL that SQLite lacks -------------------------------------------------------------

def _date(value):
    return datetime.datetime.fromisoformat(str(value))


def getdate():
    return datetime.datetime.now().strftime('%Y-%m-%d %H:%M:%S')


def datepart(part, value):
    d = _date(value)
    part = part.lower()
    if part in ('weekday', 'dw'):
        return d.isoweekday() % 7 + 1  # DATEFIRST 7: Sunday 1 .. Saturday 7
    if part in ('day', 'dd', 'd'):
        return d.day
    if part in ('quarter', 'qq', 'q'):
        return (d.month - 1) // 3 + 1
    raise sqlite3.OperationalError('DATEPART: unsupported part ' + part)


def format_date(value, fmt):
    for net, c in (('yyyy', '%Y'), ('MM', '%m'), ('dd', '%d')):
        fmt = fmt.replace(net, c)
    return _date(value).strftime(fmt)


def to_sqlite(sql):
    sql = re.sub(r'\bisnull\s*\(', 'IFNULL(', sql, flags=re.I)
    return re.sub(r'\bdatepart\s*\(\s*(\w+)\s*,', r"DATEPART('\1',", sql, flags=re.I)


def statements(sql):
    """Splits a batch into SQLite statements."""
    out, part = [], ''
    for piece in sql.split(';'):
        part += piece + ';'
        if sqlite3.complete_statement(part):
            if part.strip(' \r\n\t;'):
                out.append(part)
            part = ''
    if part.strip(' \r\n\t;'):
        out.append(part)
    return out


# --- result sets -----------------------------------------------------------------------

def column_kind(values):
    kinds = {type(v) for v in values if v is not None}
    if kinds == {int}:
        return 'int'
    if kinds <= {int, float} and kinds:
        return 'float'
    return 'text'


def result_set(names, rows):
    kinds = [column_kind([r[i] for r in rows]) for i in range(len(names))]
    meta = struct.pack('<BH', 0x81, len(names))
    for name, kind in zip(names, kinds):
        meta += struct.pack('<IH', 0, 0x0001)  # user type, flags: nullable
        if kind == 'int':
            meta += bytes([0x26, 8])
        elif kind == 'float':
            meta += bytes([0x6D, 8])
        else:
            meta += bytes([0xE7]) + struct.pack('<H', 0xFFFF) + bytes([0x09, 0x04, 0xD0, 0x00, 0x34])
        meta += b_varchar(name)
    body = b''
    for row in rows:
        body += b'\xD1'
        for value, kind in zip(row, kinds):
            if value is None:
                body += b'\x00' if kind != 'text' else b'\xFF' * 8
            elif kind == 'int':
                body += b'\x08' + struct.pack('<q', value)
            elif kind == 'float':
                body += b'\x08' + struct.pack('<d', float(value))
            else:
                data = str(value).encode('utf-16-le')
                body += struct.pack('<Q', len(data))
                if data:
                    body += struct.pack('<I', len(data)) + data
                body += struct.pack('<I', 0)
    return meta + body


class TdsHandler(socketserver.BaseRequestHandler):
    def read_message(self):
        kind, data = None, b''
        while True:
            header = self.read_exact(8)
            if header is None:
                return None, None
            kind, status, length = header[0], header[1], struct.unpack('>H', header[2:4])[0]
            data += self.read_exact(length - 8) or b''
            if status & 0x01:
                return kind, data

    def read_exact(self, n):
        buf = b''
        while len(buf) < n:
            chunk = self.request.recv(n - len(buf))
            if not chunk:
                return None
            buf += chunk
        return buf

    def send(self, payload):
        size, packet_id = 4088, 1
        chunks = [payload[i:i + size] for i in range(0, len(payload), size)] or [b'']
        for i, chunk in enumerate(chunks):
            status = 0x01 if i == len(chunks) - 1 else 0x00
            self.request.sendall(struct.pack('>BBHHBB', REPLY, status, len(chunk) + 8, 0, packet_id & 0xFF, 0) + chunk)
            packet_id += 1

    def handle(self):
        self.db = None
        while True:
            kind, data = self.read_message()
            if kind is None:
                break
            if kind == PRELOGIN:
                self.send(self.prelogin())
            elif kind == LOGIN7:
                self.send(self.login(data))
            elif kind == SQLBATCH:
                headers = struct.unpack('<I', data[:4])[0]
                self.send(self.batch(data[headers:].decode('utf-16-le')))
            else:
                self.send(error('request type %d is not supported' % kind) + done(0x02))
        if self.db:
            self.db.close()

    def prelogin(self):
        options = [(0x00, bytes([15, 0]) + struct.pack('>HH', 2000, 0)),  # VERSION
                   (0x01, b'\x02'),  # ENCRYPTION: not supported
                   (0x02, b'\x00'),  # INSTOPT
                   (0x03, b''),  # THREADID
                   (0x04, b'\x00')]  # MARS off
        offset = len(options) * 5 + 1
        head, body = b'', b''
        for token, value in options:
            head += struct.pack('>BHH', token, offset + len(body), len(value))
            body += value
        return head + b'\xFF' + body

    def login(self, data):
        ib, cch = struct.unpack('<HH', data[68:72])
        catalog = data[ib:ib + cch * 2].decode('utf-16-le') or 'master'
        path = os.path.join(self.server.data_dir, os.path.basename(catalog) + '.db')
        self.db = sqlite3.connect(path, isolation_level=None, check_same_thread=False)
        self.db.create_function('GETDATE', 0, getdate)
        self.db.create_function('DATEPART', 2, datepart)
        self.db.create_function('FORMAT', 2, format_date)
        prog = struct.pack('<B', 1) + bytes([0x74, 0x00, 0x00, 0x04]) + b_varchar('Microsoft SQL Server') + bytes([15, 0, 7, 208])
        env = bytes([1]) + b_varchar(catalog) + b_varchar('master')
        return (struct.pack('<BH', 0xAD, len(prog)) + prog +
                struct.pack('<BH', 0xE3, len(env)) + env + done())

    def batch(self, sql):
        out = b''
        try:
            parts = statements(to_sqlite(sql))
            for i, part in enumerate(parts):
                more = i < len(parts) - 1
                cur = self.db.execute(part)
                if cur.description is None:
                    out += done(count=cur.rowcount if cur.rowcount >= 0 else None, more=more)
                else:
                    rows = cur.fetchall()
                    out += result_set([d[0] for d in cur.description], rows) + done(count=len(rows), more=more, command=0xC1)
            return out or done()
        except (sqlite3.Error, ValueError) as ex:
            return out + error(str(ex)) + done(0x02)


class Server(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


def main():
    ap = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    ap.add_argument('--host', default='127.0.0.1')
    ap.add_argument('--port', type=int, default=14330)
    ap.add_argument('--data', required=True, help='folder of the catalogs, CATALOG.db each')
    args = ap.parse_args()
    os.makedirs(args.data, exist_ok=True)
    server = Server((args.host, args.port), TdsHandler)
    server.data_dir = args.data
    server.serve_forever()


if __name__ == '__main__':
    main()
