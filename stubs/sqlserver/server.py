#!/usr/bin/env python3
"""Stand-in for Microsoft SQL Server, which can't be had on this machine.

A small TDS server (standard library only) that keeps each database as an SQLite file under
DATA_DIR and hands the SQL to SQLite, so that System.Data.SqlClient and the project's code run
unchanged against it. It understands the T-SQL that the project sends and no more; sign-in is
not rebuilt: any SQL login is accepted.

    python3 stubs/sqlserver/server.py DATA_DIR [--port N] [--init FILE.sql]
"""
import argparse
import datetime
import decimal
import os
import re
import socketserver
import sqlite3
import struct
import threading
import uuid

BIT_TRUE, BIT_FALSE = '\x1fbit1', '\x1fbit0'
DB_SUFFIX = '.sqlite'
OBJECT_KINDS = {'PROCEDURE': 'P', 'PROC': 'P', 'FUNCTION': 'FN', 'VIEW': 'V', 'TRIGGER': 'TR'}
STARTERS = {'SELECT', 'INSERT', 'UPDATE', 'DELETE', 'CREATE', 'DROP', 'TRUNCATE', 'USE', 'BACKUP',
            'DECLARE', 'SET', 'IF', 'ELSE', 'EXEC', 'EXECUTE', 'PRINT'}
EPOCH = datetime.datetime(1900, 1, 1)


class SqlError(Exception):
    def __init__(self, number, message):
        Exception.__init__(self, message)
        self.number = number


def to_bit(value):
    if value is None:
        return None
    if isinstance(value, str):
        if value in (BIT_TRUE, BIT_FALSE):
            return value
        value = value.strip().lower() in ('1', 'true')
    return BIT_TRUE if value else BIT_FALSE


def convert_bit(raw):
    return to_bit(raw.decode('utf-8')) == BIT_TRUE


def convert_datetime(raw):
    text = raw.decode('utf-8')
    try:
        return datetime.datetime.fromisoformat(text)
    except ValueError:
        return text


sqlite3.register_converter('bit', convert_bit)
sqlite3.register_converter('datetime', convert_datetime)


def to_sqlite(value):
    """A value from the client or a variable, in a form SQLite binds."""
    if isinstance(value, bool):
        return int(value)
    if isinstance(value, datetime.datetime):
        return value.isoformat(' ')
    if isinstance(value, decimal.Decimal):
        return float(value)
    if isinstance(value, uuid.UUID):
        return str(value)
    return value


# ---------------------------------------------------------------- T-SQL to SQLite

def split_code(sql):
    """Yields (is_literal, text) parts: string literals apart from the code around them."""
    pos = 0
    for m in re.finditer(r"'(?:[^']|'')*'", sql):
        yield False, sql[pos:m.start()]
        yield True, m.group(0)
        pos = m.end()
    yield False, sql[pos:]


def code_chars(text, start=0):
    """Yields (position, character, parenthesis depth after it) outside string literals."""
    depth, quoted = 0, False
    for i in range(start, len(text)):
        c = text[i]
        if c == "'":
            quoted = not quoted
        elif not quoted:
            depth += {'(': 1, ')': -1}.get(c, 0)
            yield i, c, depth


def matching_paren(text, open_pos):
    for i, c, depth in code_chars(text, open_pos):
        if c == ')' and depth == 0:
            return i
    raise SqlError(102, "Incorrect syntax near '('.")


def top_level_split(text, sep=','):
    parts, start = [], 0
    for i, c, depth in code_chars(text):
        if c == sep and depth == 0:
            parts.append(text[start:i])
            start = i + 1
    parts.append(text[start:])
    return parts


def translate_casts(sql):
    out, pos = [], 0
    for m in re.finditer(r'\bCAST\s*\(', sql, re.I):
        if m.start() < pos:
            continue
        close = matching_paren(sql, m.end() - 1)
        inner = translate_casts(sql[m.end():close])
        am = None
        for am in re.finditer(r'\s+AS\s+', inner, re.I):
            pass
        out.append(sql[pos:m.start()])
        kind = inner[am.end():].strip().lower() if am else ''
        if kind == 'bit':
            out.append('__bit(%s)' % inner[:am.start()])
        elif kind == 'sql_variant':
            out.append('(%s)' % inner[:am.start()])
        else:
            out.append('CAST(%s)' % inner)
        pos = close + 1
    out.append(sql[pos:])
    return ''.join(out)


def translate(sql):
    parts = []
    code = list(split_code(sql))
    for index, (literal, text) in enumerate(code):
        if not literal:
            if index + 1 < len(code):
                text = re.sub(r'(^|[^\w@])N$', r'\1', text)
            text = re.sub(r'(\[dbo\]|\bdbo)\s*\.\s*', '', text, flags=re.I)
            text = re.sub(r'\bsys\s*\.\s*sysobjects\b', 'sysobjects', text, flags=re.I)
            text = re.sub(r'\bsys\s*\.\s*databases\b', 'temp.__databases', text, flags=re.I)
            text = re.sub(r'\(\s*MAX\s*\)', '', text, flags=re.I)
            text = re.sub(r'@(\w+)', lambda m: '@' + m.group(1).lower(), text)
        parts.append(text)
    return translate_casts(''.join(parts))


def split_statements(batch):
    """Splits a batch on ';' and on lines that begin a new statement, outside parentheses,
    string literals and CASE ... END."""
    statements, current = [], []
    depth, cases, quoted = 0, 0, False

    def flush():
        text = ''.join(current).strip()
        if text:
            statements.append(text)
        del current[:]

    for line in re.split(r'(?<=\n)', batch.replace('\r\n', '\n')):
        if not quoted and depth == 0 and cases == 0:
            words = re.findall(r'[\w@]+', line)
            first = words[0].upper() if words else ''
            head = ''.join(current).strip().upper()
            last = re.findall(r'\w+', head)[-1:] or ['']
            starts = first in STARTERS
            if first == 'SET' and head.startswith('UPDATE') and not (len(words) > 1 and words[1].startswith('@')):
                starts = False
            if first == 'SELECT' and (last[0] in ('UNION', 'ALL', 'EXCEPT', 'INTERSECT', 'AS') or (head.startswith('INSERT') and 'VALUES' not in head)):
                starts = False
            if starts:
                flush()
        for i, c in enumerate(line):
            if c == "'":
                quoted = not quoted
            elif not quoted:
                if c == '-' and line[i:i + 2] == '--':
                    break
                if c == '(':
                    depth += 1
                elif c == ')':
                    depth -= 1
                elif c == ';' and depth == 0 and cases == 0:
                    flush()
                    continue
            current.append(c)
        if not quoted:
            code = ''.join(t for lit, t in split_code(line.split('--')[0]) if not lit).upper()
            cases += len(re.findall(r'\bCASE\b', code)) - len(re.findall(r'\bEND\b', code))
            cases = max(cases, 0)
        if line.endswith('\n') and (not current or current[-1] != '\n'):
            current.append('\n')
    flush()
    return statements


def parse_name(text):
    """dbo.[Name] or [Name] or Name -> Name."""
    text = text.strip().strip(';').strip()
    text = re.sub(r'^(\[dbo\]|dbo)\s*\.\s*', '', text, flags=re.I)
    return text.strip('[]"')


class FunctionDef(object):
    """CREATE FUNCTION dbo.F(@a type, ...) RETURNS type AS BEGIN RETURN (...) END"""

    def __init__(self, text):
        m = re.match(r'\s*CREATE\s+FUNCTION\s+((?:\[?dbo\]?\s*\.\s*)?\[?\w+\]?)\s*\(', text, re.I)
        if not m:
            raise SqlError(102, 'Incorrect syntax near CREATE FUNCTION.')
        self.name = parse_name(m.group(1))
        close = matching_paren(text, m.end() - 1)
        self.params = []
        for p in top_level_split(text[m.end():close]):
            if p.strip():
                self.params.append(p.split()[0].lstrip('@').lower())
        body = re.match(r'\s*RETURNS\s+(\w+)(?:\s*\([^)]*\))?\s+AS\s+BEGIN\s+RETURN\s*(.*?)\s*END\s*;?\s*$',
                        text[close + 1:], re.I | re.S)
        if not body:
            raise SqlError(102, "Incorrect syntax in function '%s'." % self.name)
        self.returns = body.group(1).lower()
        self.sql = 'SELECT (%s)' % translate(body.group(2).rstrip().rstrip(';'))


# ---------------------------------------------------------------- databases

class Catalog(object):
    """The databases under DATA_DIR, one SQLite file each."""

    def __init__(self, data_dir):
        self.data_dir = os.path.abspath(data_dir)
        self.lock = threading.Lock()
        self.generation = {}
        os.makedirs(self.data_dir, exist_ok=True)
        if not self.find('master'):
            self.create('master')

    def names(self):
        return sorted(f[:-len(DB_SUFFIX)] for f in os.listdir(self.data_dir) if f.endswith(DB_SUFFIX))

    def find(self, name):
        for existing in self.names():
            if existing.lower() == name.lower():
                return existing
        return None

    def path(self, name):
        return os.path.join(self.data_dir, name + DB_SUFFIX)

    def create(self, name):
        with self.lock:
            if self.find(name):
                raise SqlError(1801, "Database '%s' already exists. Choose a different database name." % name)
            con = sqlite3.connect(self.path(name))
            con.executescript(
                'CREATE TABLE sysobjects (id INTEGER PRIMARY KEY, name nvarchar(128) COLLATE NOCASE, '
                'xtype nvarchar(2) COLLATE NOCASE, type nvarchar(2) COLLATE NOCASE);'
                'CREATE TABLE syscomments (id int, colid int, text nvarchar(4000));')
            con.close()

    def drop(self, name):
        with self.lock:
            existing = self.find(name)
            if not existing:
                raise SqlError(3701, "Cannot drop the database '%s', because it does not exist or you do not have permission." % name)
            os.remove(self.path(existing))

    def changed(self, name):
        self.generation[name.lower()] = self.generation.get(name.lower(), 0) + 1


class Session(object):
    """One connection's state: its database, its SQLite connection and its variables."""

    def __init__(self, catalog, database):
        self.catalog = catalog
        self.con = None
        self.database = None
        self.loaded = None
        self.variables = {}
        self.use(database)

    def use(self, name):
        existing = self.catalog.find(parse_name(name))
        if not existing:
            raise SqlError(911, "Database '%s' does not exist. Make sure that the name is entered correctly." % parse_name(name))
        if self.con:
            self.con.close()
        self.con = sqlite3.connect(self.catalog.path(existing), isolation_level=None, timeout=30,
                                   detect_types=sqlite3.PARSE_DECLTYPES, check_same_thread=False)
        self.con.create_function('__bit', 1, to_bit)
        self.con.create_function('object_id', 1, self.object_id)
        self.con.create_function('getdate', 0, lambda: datetime.datetime.now().isoformat(' '))
        self.con.create_function('len', 1, lambda v: None if v is None else len(str(v).rstrip()))
        self.database = existing
        self.loaded = None

    def object_id(self, name):
        if name is None:
            return None
        row = self.con.execute('SELECT id FROM sysobjects WHERE name = ?', (parse_name(name),)).fetchone()
        return row[0] if row else None

    def load_functions(self):
        generation = self.catalog.generation.get(self.database.lower(), 0)
        if self.loaded == generation:
            return
        self.loaded = generation
        rows = self.con.execute("SELECT o.id, c.text FROM sysobjects o JOIN syscomments c ON o.id = c.id "
                                "WHERE o.xtype = 'FN' ORDER BY o.id, c.colid").fetchall()
        texts = {}
        for oid, text in rows:
            texts[oid] = texts.get(oid, '') + text
        for text in texts.values():
            self.register(FunctionDef(text))

    def register(self, fdef):
        def call(*args):
            values = dict((p, to_sqlite(a)) for p, a in zip(fdef.params, args))
            row = self.con.execute(fdef.sql, values).fetchone()
            value = row[0] if row else None
            return to_bit(value) if fdef.returns == 'bit' else to_sqlite(value)
        self.con.create_function(fdef.name, len(fdef.params), call)

    # ------------------------------------------------------------ running a batch

    def run_batch(self, sql, params=None):
        """Runs a batch; returns a list of results: (columns, rows, count, command)."""
        self.params = dict((k.lstrip('@').lower(), to_sqlite(v)) for k, v in (params or {}).items())
        self.results = []
        self.load_functions()
        m = re.match(r'(?:\s*--[^\n]*\n)*\s*CREATE\s+(PROCEDURE|PROC|FUNCTION|VIEW|TRIGGER)\s+((?:\[?dbo\]?\s*\.\s*)?\[?\w+\]?)', sql, re.I)
        if m:
            xtype = OBJECT_KINDS[m.group(1).upper()]
            if xtype == 'FN' and re.search(r'\bRETURNS\s+(@\w+\s+)?TABLE\b', sql, re.I):
                xtype = 'TF'
            self.create_object(xtype, parse_name(m.group(2)), re.sub(r'^(?:\s*--[^\n]*\n)*', '', sql).strip())
            return self.results
        statements = split_statements(sql)
        pos = 0
        while pos < len(statements):
            pos = self.run_statement(statements, pos, True)
        return self.results

    def run_statement(self, statements, pos, execute):
        """Runs (or, with execute False, skips) the statement at pos; returns the next pos."""
        text = statements[pos]
        m = re.match(r'IF\b\s*', text, re.I)
        if m:
            rest = text[m.end():]
            em = re.match(r'(NOT\s+)?EXISTS\s*\(', rest, re.I)
            if em:
                close = matching_paren(rest, em.end() - 1)
                condition, body = rest[:close + 1], rest[close + 1:].strip()
            else:
                condition, body = rest, ''
            result = execute and bool(self.scalar('SELECT CASE WHEN %s THEN 1 ELSE 0 END' % condition))
            if body:
                statements[pos] = body
            else:
                pos += 1
            pos = self.run_statement(statements, pos, execute and result) if pos < len(statements) else pos
            if pos < len(statements) and re.match(r'ELSE\b', statements[pos], re.I):
                body = statements[pos][4:].strip()
                if body:
                    statements[pos] = body
                else:
                    pos += 1
                pos = self.run_statement(statements, pos, execute and not result) if pos < len(statements) else pos
            return pos
        if execute:
            self.run_simple(text)
        return pos + 1

    def bindings(self):
        values = dict(self.params)
        values.update((k, v[1]) for k, v in self.variables.items())
        return values

    def scalar(self, sql):
        row = self.con.execute(translate(sql), self.bindings()).fetchone()
        return row[0] if row else None

    def run_simple(self, text):
        words = text.split()
        first = words[0].upper()
        second = words[1].upper() if len(words) > 1 else ''
        if first == 'USE':
            self.use(text[3:])
        elif first == 'CREATE' and second == 'DATABASE':
            self.catalog.create(parse_name(' '.join(words[2:])))
        elif first == 'DROP' and second == 'DATABASE':
            self.catalog.drop(parse_name(' '.join(words[2:])))
        elif first == 'DROP' and second in OBJECT_KINDS:
            self.drop_object(parse_name(' '.join(words[2:])))
        elif first == 'BACKUP':
            self.backup(text)
        elif first == 'DECLARE':
            for decl in top_level_split(text[7:]):
                dm = re.match(r'\s*@(\w+)\s+(?:AS\s+)?(\w+)(?:\s*\([^)]*\))?\s*(?:=\s*(.*))?$', decl, re.I | re.S)
                if not dm:
                    raise SqlError(102, "Incorrect syntax near '%s'." % decl.strip())
                self.variables[dm.group(1).lower()] = (dm.group(2).lower(), None)
                if dm.group(3):
                    self.assign(dm.group(1), dm.group(3))
        elif first == 'SET':
            sm = re.match(r'SET\s+@(\w+)\s*=\s*(.*)$', text, re.I | re.S)
            if sm:
                self.assign(sm.group(1), sm.group(2))
        elif first in ('EXEC', 'EXECUTE'):
            raise SqlError(2812, "Could not find stored procedure '%s'." % parse_name(second))
        elif first == 'PRINT':
            pass
        elif first == 'TRUNCATE':
            self.execute('DELETE FROM ' + ' '.join(words[2:]))
        else:
            self.execute(text)

    def assign(self, name, expression):
        name = name.lower()
        if name not in self.variables:
            raise SqlError(137, 'Must declare the scalar variable "@%s".' % name)
        kind = self.variables[name][0]
        value = self.scalar('SELECT ' + expression)
        self.variables[name] = (kind, to_bit(value) if kind == 'bit' else value)

    def execute(self, text):
        sql = translate(text)
        if 'temp.__databases' in sql:
            self.con.execute('CREATE TEMP TABLE IF NOT EXISTS __databases (name nvarchar(128), database_id int)')
            self.con.execute('DELETE FROM temp.__databases')
            self.con.executemany('INSERT INTO temp.__databases VALUES (?, ?)',
                                 [(n, i + 1) for i, n in enumerate(self.catalog.names())])
        cursor = self.con.execute(sql, self.bindings())
        command = text.split()[0].upper()
        if cursor.description:
            columns = [d[0] for d in cursor.description]
            rows = cursor.fetchall()
            self.results.append((columns, rows, len(rows), command))
        else:
            self.results.append((None, None, cursor.rowcount, command))

    def create_object(self, xtype, name, text):
        if self.object_id(name):
            raise SqlError(2714, "There is already an object named '%s' in the database." % name)
        fdef = FunctionDef(text) if xtype == 'FN' else None
        oid = self.con.execute('SELECT COALESCE(MAX(id), 1000) + 1 FROM sysobjects').fetchone()[0]
        self.con.execute('INSERT INTO sysobjects (id, name, xtype, type) VALUES (?, ?, ?, ?)', (oid, name, xtype, xtype))
        for colid, start in enumerate(range(0, len(text), 4000), 1):
            self.con.execute('INSERT INTO syscomments (id, colid, text) VALUES (?, ?, ?)', (oid, colid, text[start:start + 4000]))
        if fdef:
            self.register(fdef)
            self.catalog.changed(self.database)
        self.results.append((None, None, -1, 'CREATE'))

    def drop_object(self, name):
        oid = self.object_id(name)
        if not oid:
            raise SqlError(3701, "Cannot drop the object '%s', because it does not exist or you do not have permission." % name)
        self.con.execute('DELETE FROM sysobjects WHERE id = ?', (oid,))
        self.con.execute('DELETE FROM syscomments WHERE id = ?', (oid,))
        self.catalog.changed(self.database)
        self.results.append((None, None, -1, 'DROP'))

    def backup(self, text):
        bm = re.match(r"BACKUP\s+DATABASE\s+(\S+)\s+TO\s+DISK\s*=\s*N?'((?:[^']|'')*)'", text, re.I)
        if not bm:
            raise SqlError(102, "Incorrect syntax near 'BACKUP'.")
        name = self.catalog.find(parse_name(bm.group(1)))
        if not name:
            raise SqlError(911, "Database '%s' does not exist." % parse_name(bm.group(1)))
        target = bm.group(2).replace("''", "'")
        if not os.path.dirname(target):
            os.makedirs(os.path.join(self.catalog.data_dir, 'backup'), exist_ok=True)
            target = os.path.join(self.catalog.data_dir, 'backup', target)
        source = sqlite3.connect(self.catalog.path(name))
        destination = sqlite3.connect(target)
        try:
            source.backup(destination)
        finally:
            source.close()
            destination.close()
        self.results.append((None, None, -1, 'BACKUP'))


# ---------------------------------------------------------------- TDS

TYPE_INT, TYPE_BIT, TYPE_FLOAT, TYPE_DATETIME, TYPE_NVARCHAR, TYPE_VARBINARY = 0x26, 0x68, 0x6D, 0x6F, 0xE7, 0xA5
COLLATION = bytes([0x09, 0x04, 0xD0, 0x00, 0x34])
DONE_MORE, DONE_ERROR, DONE_COUNT, DONE_ATTN = 0x01, 0x02, 0x10, 0x20
COMMANDS = {'SELECT': 0xC1, 'INSERT': 0xC3, 'DELETE': 0xC4, 'UPDATE': 0xC5}


def b_varchar(text):
    data = text.encode('utf-16-le')
    return bytes([len(data) // 2]) + data


def us_varchar(text):
    data = text.encode('utf-16-le')
    return struct.pack('<H', len(data) // 2) + data


def env_change(kind, new, old):
    body = bytes([kind]) + new + old
    return b'\xe3' + struct.pack('<H', len(body)) + body


def done_token(token, status, command, count):
    return bytes([token]) + struct.pack('<HHQ', status, command, max(count, 0))


def error_token(number, message, server='localhost'):
    body = struct.pack('<iBB', number, 1, 16) + us_varchar(message) + b_varchar(server) + b_varchar('') + struct.pack('<i', 1)
    return b'\xaa' + struct.pack('<H', len(body)) + body


def output_value(value):
    """A result value in the form it is sent: bit values become bool."""
    if isinstance(value, str) and value in (BIT_TRUE, BIT_FALSE):
        return value == BIT_TRUE
    return value


def column_type(values):
    kinds = set()
    for v in values:
        if v is None:
            continue
        if isinstance(v, bool):
            kinds.add('bit')
        elif isinstance(v, int):
            kinds.add('bigint' if not -2 ** 31 <= v < 2 ** 31 else 'int')
        elif isinstance(v, float):
            kinds.add('float')
        elif isinstance(v, datetime.datetime):
            kinds.add('datetime')
        elif isinstance(v, bytes):
            kinds.add('binary')
        else:
            kinds.add('text')
    if len(kinds) == 1:
        return kinds.pop()
    if kinds and kinds <= {'int', 'bigint'}:
        return 'bigint'
    if kinds and kinds <= {'int', 'bigint', 'float'}:
        return 'float'
    return 'text'


def encode_result(columns, rows):
    rows = [[output_value(v) for v in row] for row in rows]
    kinds = [column_type([row[i] for row in rows]) for i in range(len(columns))]
    plp = [k == 'text' and any(r[i] is not None and len(str(r[i])) > 4000 for r in rows) for i, k in enumerate(kinds)]
    meta = b'\x81' + struct.pack('<H', len(columns))
    for name, kind, long_text in zip(columns, kinds, plp):
        meta += struct.pack('<IH', 0, 0x0001)
        if kind in ('int', 'bigint'):
            meta += bytes([TYPE_INT, 4 if kind == 'int' else 8])
        elif kind == 'bit':
            meta += bytes([TYPE_BIT, 1])
        elif kind == 'float':
            meta += bytes([TYPE_FLOAT, 8])
        elif kind == 'datetime':
            meta += bytes([TYPE_DATETIME, 8])
        elif kind == 'binary':
            meta += bytes([TYPE_VARBINARY]) + struct.pack('<H', 8000)
        else:
            meta += bytes([TYPE_NVARCHAR]) + struct.pack('<H', 0xFFFF if long_text else 8000) + COLLATION
        meta += b_varchar(name or '')
    out = [meta]
    for row in rows:
        data = [b'\xd1']
        for value, kind, long_text in zip(row, kinds, plp):
            if value is None:
                if kind in ('binary', 'text'):
                    data.append(b'\xff' * (8 if long_text else 2))
                else:
                    data.append(b'\x00')
            elif kind == 'int':
                data.append(b'\x04' + struct.pack('<i', value))
            elif kind == 'bigint':
                data.append(b'\x08' + struct.pack('<q', value))
            elif kind == 'bit':
                data.append(b'\x01' + bytes([1 if value else 0]))
            elif kind == 'float':
                data.append(b'\x08' + struct.pack('<d', value))
            elif kind == 'datetime':
                delta = value - EPOCH
                ticks = round((delta.seconds + delta.microseconds / 1e6) * 300)
                data.append(b'\x08' + struct.pack('<iI', delta.days, ticks))
            elif kind == 'binary':
                data.append(struct.pack('<H', len(value)) + value)
            else:
                text = str(value).encode('utf-16-le')
                if long_text:
                    data.append(struct.pack('<QI', len(text), len(text)) + text + b'\x00\x00\x00\x00')
                else:
                    data.append(struct.pack('<H', len(text)) + text)
        out.append(b''.join(data))
    return b''.join(out)


class Reader(object):
    def __init__(self, data, pos=0):
        self.data, self.pos = data, pos

    def take(self, n):
        chunk = self.data[self.pos:self.pos + n]
        self.pos += n
        return chunk

    def unpack(self, fmt):
        return struct.unpack(fmt, self.take(struct.calcsize(fmt)))[0]

    def text(self, chars):
        return self.take(chars * 2).decode('utf-16-le')

    def plp(self):
        total = self.unpack('<Q')
        if total == 0xFFFFFFFFFFFFFFFF:
            return None
        chunks = []
        while True:
            size = self.unpack('<I')
            if size == 0:
                return b''.join(chunks)
            chunks.append(self.take(size))

    def param_value(self):
        """TYPE_INFO then the value, as SqlClient sends an RPC parameter."""
        kind = self.unpack('B')
        if kind in (0x26, 0x68, 0x6D, 0x6F, 0x6E, 0x24):
            self.take(1)
            size = self.unpack('B')
            raw = self.take(size)
            if size == 0:
                return None
            if kind == 0x26:
                return int.from_bytes(raw, 'little', signed=True)
            if kind == 0x68:
                return raw != b'\x00'
            if kind == 0x6D:
                return struct.unpack('<d' if size == 8 else '<f', raw)[0]
            if kind == 0x24:
                return uuid.UUID(bytes_le=raw)
            if kind == 0x6E:
                high, low = struct.unpack('<iI', raw) if size == 8 else (0, struct.unpack('<i', raw)[0])
                return decimal.Decimal((high << 32) + low) / 10000
            if size == 8:
                days, ticks = struct.unpack('<iI', raw)
                return EPOCH + datetime.timedelta(days=days, microseconds=round(ticks * 1e6 / 300))
            days, minutes = struct.unpack('<HH', raw)
            return EPOCH + datetime.timedelta(days=days, minutes=minutes)
        if kind in (0x6A, 0x6C):
            self.take(3)
            scale = self.data[self.pos - 1]
            size = self.unpack('B')
            if size == 0:
                return None
            sign = self.unpack('B')
            number = int.from_bytes(self.take(size - 1), 'little')
            return decimal.Decimal(number if sign else -number).scaleb(-scale)
        if kind in (0xE7, 0xA7, 0xEF, 0xAF, 0xA5, 0xAD):
            max_length = self.unpack('<H')
            if kind in (0xE7, 0xA7, 0xEF, 0xAF):
                self.take(5)
            if max_length == 0xFFFF:
                raw = self.plp()
            else:
                size = self.unpack('<H')
                raw = None if size == 0xFFFF else self.take(size)
            if raw is None or kind in (0xA5, 0xAD):
                return raw
            return raw.decode('utf-16-le' if kind in (0xE7, 0xEF) else 'latin-1')
        raise SqlError(8016, 'The parameter type 0x%02X is not supported.' % kind)


class TdsHandler(socketserver.BaseRequestHandler):
    packet_size = 4096

    def read_message(self):
        payload, status, kind = b'', 0, None
        while True:
            header = self.read_exactly(8)
            if header is None:
                return None, None, None
            kind, packet_status, length = struct.unpack('>BBH', header[:4])
            status |= packet_status
            payload += self.read_exactly(length - 8) or b''
            if packet_status & 0x01:
                return kind, status, payload

    def read_exactly(self, n):
        data = b''
        while len(data) < n:
            chunk = self.request.recv(n - len(data))
            if not chunk:
                return None
            data += chunk
        return data

    def send(self, payload, kind=0x04):
        size = self.packet_size - 8
        chunks = [payload[i:i + size] for i in range(0, len(payload), size)] or [b'']
        for number, chunk in enumerate(chunks, 1):
            status = 0x01 if number == len(chunks) else 0x00
            self.request.sendall(struct.pack('>BBHHBB', kind, status, len(chunk) + 8, 0, number % 256, 0) + chunk)

    def handle(self):
        self.session = None
        while True:
            kind, status, payload = self.read_message()
            if kind is None:
                break
            if kind == 0x12:
                self.send(self.prelogin())
            elif kind == 0x10:
                if not self.login(payload):
                    break
            elif kind in (0x01, 0x03):
                self.send(self.request_tokens(kind, status, payload))
            elif kind == 0x06:
                self.send(done_token(0xFD, DONE_ATTN, 0, 0))
        if self.session and self.session.con:
            self.session.con.close()

    def prelogin(self):
        options = [(0x00, bytes([14, 0, 0x0C, 0x1C, 0, 0])), (0x01, b'\x02'), (0x02, b'\x00'), (0x03, b''), (0x04, b'\x00')]
        offset = len(options) * 5 + 1
        head, data = b'', b''
        for token, value in options:
            head += struct.pack('>BHH', token, offset + len(data), len(value))
            data += value
        return head + b'\xff' + data

    def login(self, payload):
        self.packet_size = max(512, min(struct.unpack('<I', payload[8:12])[0], 32767))
        ib, cch = struct.unpack('<HH', payload[68:72])
        self.login_database = payload[ib:ib + cch * 2].decode('utf-16-le') or 'master'
        try:
            self.session = Session(self.server.catalog, self.login_database)
        except SqlError:
            self.send(error_token(4060, 'Cannot open database "%s" requested by the login. The login failed.' % self.login_database)
                      + done_token(0xFD, DONE_ERROR, 0, 0))
            return False
        name = 'Microsoft SQL Server'.encode('utf-16-le')
        ack = bytes([1]) + bytes([0x74, 0x00, 0x00, 0x04]) + bytes([len(name) // 2]) + name + bytes([14, 0, 0x0C, 0x1C])
        self.send(env_change(1, b_varchar(self.session.database), b_varchar('master'))
                  + env_change(7, bytes([5]) + COLLATION, b'\x00')
                  + b'\xad' + struct.pack('<H', len(ack)) + ack
                  + env_change(4, b_varchar(str(self.packet_size)), b_varchar(str(self.packet_size)))
                  + done_token(0xFD, 0, 0, 0))
        return True

    def request_tokens(self, kind, status, payload):
        out = []
        before = self.session.database
        if status & 0x18:
            # A pooled connection is handed out again: back to the login's database.
            out.append(env_change(18, b'\x00', b'\x00'))
            if self.session.database.lower() != self.login_database.lower():
                self.session.use(self.login_database)
        reader = Reader(payload)
        reader.take(struct.unpack('<I', payload[:4])[0])
        final = 0xFD
        self.session.results = []
        try:
            self.session.variables = {}
            if kind == 0x01:
                results = self.session.run_batch(payload[reader.pos:].decode('utf-16-le'))
            else:
                final = 0xFE
                sql, params = self.read_rpc(reader)
                results = self.session.run_batch(sql, params)
            error = None
        except SqlError as e:
            results, error = self.session.results, e
        except Exception as e:
            results, error = self.session.results, SqlError(50000, str(e))
        # Inside an RPC each statement ends with DONEINPROC, the call itself with DONEPROC.
        token = 0xFF if final == 0xFE else 0xFD
        if self.session.database != before:
            out.append(env_change(1, b_varchar(self.session.database), b_varchar(before)))
        for columns, rows, count, command in results:
            if columns is not None:
                out.append(encode_result(columns, rows))
            status = DONE_MORE | (DONE_COUNT if count >= 0 else 0)
            out.append(done_token(token, status, COMMANDS.get(command, 0), count))
        if error is not None:
            out.append(error_token(error.number, str(error)))
        if final == 0xFE:
            out.append(b'\x79' + struct.pack('<i', 0))
        out.append(done_token(final, DONE_ERROR if error else 0, 0, 0))
        return b''.join(out)

    def read_rpc(self, reader):
        length = reader.unpack('<H')
        if length == 0xFFFF:
            proc = reader.unpack('<H')
            if proc != 10:
                raise SqlError(2812, 'Could not find stored procedure %d.' % proc)
        else:
            name = reader.text(length)
            if name.lower() not in ('sp_executesql', 'dbo.sp_executesql', 'sys.sp_executesql'):
                raise SqlError(2812, "Could not find stored procedure '%s'." % name)
        reader.take(2)
        values = []
        while reader.pos < len(reader.data):
            name = reader.text(reader.unpack('B'))
            reader.take(1)
            values.append((name, reader.param_value()))
        sql = values[0][1]
        return sql, dict((name, value) for name, value in values[2:])


class Server(socketserver.ThreadingTCPServer):
    daemon_threads = True
    allow_reuse_address = True


def run_script(catalog, path):
    """Runs a T-SQL file of GO-separated batches, as SQL Server's own tools do."""
    session = Session(catalog, 'master')
    with open(path, encoding='utf-8') as f:
        script = f.read()
    for batch in re.split(r'^\s*GO\s*$', script, flags=re.I | re.M):
        if batch.strip():
            session.run_batch(batch)
    session.con.close()


def main():
    parser = argparse.ArgumentParser(description='SQL Server stand-in over SQLite')
    parser.add_argument('data_dir')
    parser.add_argument('--port', type=int, default=1433)
    parser.add_argument('--init', help='T-SQL file of GO-separated batches to run first')
    args = parser.parse_args()
    catalog = Catalog(args.data_dir)
    if args.init:
        run_script(catalog, args.init)
    server = Server(('127.0.0.1', args.port), TdsHandler)
    server.catalog = catalog
    print('listening on 127.0.0.1:%d' % server.server_address[1], flush=True)
    try:
        server.serve_forever()
    except KeyboardInterrupt:
        pass


if __name__ == '__main__':
    main()
