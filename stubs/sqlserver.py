# Stand-in for SQL Server: speaks enough TDS for Mono's System.Data.SqlClient and runs the SQL
# on SQLite, one file per Initial Catalog in DATA_DIR. Any login is accepted.
# Usage: python3 stubs/sqlserver.py PORT DATA_DIR (port 0 takes a free one).
import os, socketserver, sqlite3, struct, sys

def text(value, size='B'):
    return struct.pack('<' + size, len(value)) + value.encode('utf-16-le')

def token(kind, body):
    return struct.pack('<BH', kind, len(body)) + body

def done(status, count=0):
    return struct.pack('<BHHQ', 0xFD, status, 0, count)

def result(cursor):
    if cursor.description is None:
        return done(0x11, max(cursor.rowcount, 0))
    out = struct.pack('<BH', 0x81, len(cursor.description))
    for column in cursor.description:
        out += struct.pack('<IHBH', 0, 1, 0xE7, 8000) + bytes([9, 4, 0xD0, 0, 0x34]) + text(column[0])
    rows = cursor.fetchall()
    for row in rows:
        out += b'\xD1'
        for value in row:
            data = str(value).encode('utf-16-le')
            out += b'\xFF\xFF' if value is None else struct.pack('<H', len(data)) + data
    return out + done(0x11, len(rows))

def statements(sql):
    part = ''
    for piece in sql.split(';'):
        part += piece + ';'
        if sqlite3.complete_statement(part):
            yield part
            part = ''
    if part:
        yield part

class Handler(socketserver.StreamRequestHandler):
    def message(self):
        body, status = b'', 0
        while not status & 1:
            kind, status, length = struct.unpack('>BBH4x', self.rfile.read(8))
            body += self.rfile.read(length - 8)
        return kind, body

    def send(self, payload):
        chunks = [payload[i:i + 4088] for i in range(0, len(payload), 4088)]
        for number, chunk in enumerate(chunks, 1):
            self.wfile.write(struct.pack('>BBHHBB', 4, number == len(chunks), len(chunk) + 8, 0, number % 256, 0) + chunk)

    def handle(self):
        try:
            while True:
                kind, body = self.message()
                if kind == 0x12:
                    self.send(bytes([0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 15, 0, 0, 0, 0, 0, 2]))
                elif kind == 0x10:
                    offset, length = struct.unpack('<HH', body[68:72])
                    name = body[offset:offset + 2 * length].decode('utf-16-le') or 'master'
                    database = sqlite3.connect(os.path.join(sys.argv[2], name + '.db'), isolation_level=None)
                    ack = token(0xAD, bytes([1, 0x74, 0, 0, 4]) + text('stub') + bytes([15, 0, 0, 0]))
                    self.send(ack + token(0xE3, bytes([4]) + text('4096') + text('4096')) + done(0))
                elif kind == 0x01:
                    reply = b''
                    try:
                        for statement in statements(body[struct.unpack('<I', body[:4])[0]:].decode('utf-16-le')):
                            reply += result(database.execute(statement))
                        reply += done(0)
                    except sqlite3.Error as ex:
                        error = struct.pack('<iBB', 50000, 1, 16) + text(str(ex), 'H') + text('stub') + text('') + struct.pack('<i', 1)
                        reply += token(0xAA, error) + done(2)
                    self.send(reply)
        except (struct.error, ConnectionError):
            pass

if __name__ == '__main__':
    socketserver.ThreadingTCPServer.daemon_threads = True
    server = socketserver.ThreadingTCPServer(('127.0.0.1', int(sys.argv[1])), Handler)
    print('listening on 127.0.0.1:%d' % server.server_address[1], flush=True)
    server.serve_forever()
