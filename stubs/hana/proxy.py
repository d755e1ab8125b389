#!/usr/bin/env python3
"""Stand-in for the HANA server's SQL dialect: a proxy between the ODBC driver and PostgreSQL.

It listens where the framework expects the database (HanaConnStringBuilder appends port 30015),
forwards the PostgreSQL wire protocol and rewrites the SQL text of Query and Parse messages:
  SELECT TOP n ...   ->  SELECT ... LIMIT n
  "Quoted" names     ->  "quoted" (the schema's names are lowercase, as PostgreSQL folds unquoted ones)
and gives the result columns back their case ("CardCode", not cardcode): as schema.sql writes them, or
as a query quoted them.
Usage: proxy.py LISTEN_PORT POSTGRES_PORT  (both on 127.0.0.1)
"""
import asyncio
import os
import re
import struct
import sys

TOP = re.compile(r"\bSELECT(\s+DISTINCT)?\s+TOP\s+(\d+)\s", re.IGNORECASE)

with open(os.path.join(os.path.dirname(os.path.abspath(__file__)), "schema.sql")) as f:
    NAMES = {w.lower(): w for w in re.findall(r"\b[A-Za-z_]\w*\b", re.sub(r"--.*", "", f.read())) if w != w.lower()}


def rewrite(sql, names):
    if re.match(r"\s*DEALLOCATE\b", sql, re.IGNORECASE):
        return sql  # it names a prepared statement of the driver, which keeps its case
    parts = re.split(r"('(?:[^']|'')*')", sql)  # keep string literals as they are
    out = []
    for i, part in enumerate(parts):
        if i % 2 == 0:
            for name in re.findall(r'"([^"]*)"', part):
                names[name.lower()] = name
            part = re.sub(r'"([^"]*)"', lambda m: '"' + m.group(1).lower() + '"', part)
        out.append(part)
    sql = "".join(out)
    limits = []
    while True:
        m = TOP.search(sql)
        if not m:
            break
        limits.append(m.group(2))
        sql = sql[:m.start()] + "SELECT" + (m.group(1) or "") + " " + sql[m.end():]
    # one TOP per statement in what the framework sends: the limit closes the statement
    if limits:
        sql = sql.rstrip().rstrip(";") + " LIMIT " + limits[0]
    return sql


def rewrite_message(kind, body, names):
    if kind == b"Q":
        sql = body[:-1].decode()
        return rewrite(sql, names).encode() + b"\0"
    if kind == b"P":
        name_end = body.index(b"\0")
        sql_end = body.index(b"\0", name_end + 1)
        sql = body[name_end + 1:sql_end].decode()
        return body[:name_end + 1] + rewrite(sql, names).encode() + body[sql_end:]
    return body


def describe_columns(body, names):
    """A RowDescription with the column names in the case the queries quoted them."""
    (count,) = struct.unpack("!H", body[:2])
    out, pos = [body[:2]], 2
    for _ in range(count):
        end = body.index(b"\0", pos)
        name = body[pos:end].decode()
        out.append(names.get(name, name).encode() + b"\0" + body[end + 1:end + 19])
        pos = end + 19
    return b"".join(out)


async def server_to_client(reader, writer, names):
    # the answer to an SSL or GSS request is a single byte
    while True:
        kind = await reader.readexactly(1)
        writer.write(kind)
        if kind not in (b"N", b"S", b"G"):
            break
    while True:
        (length,) = struct.unpack("!I", await reader.readexactly(4))
        body = await reader.readexactly(length - 4)
        if kind == b"T":
            body = describe_columns(body, names)
        writer.write(struct.pack("!I", len(body) + 4) + body)
        await writer.drain()
        kind = await reader.read(1)
        if not kind:
            break
        writer.write(kind)


async def client_to_server(reader, writer, names):
    # the startup message has no type byte; an SSL or GSS request before it is answered "no" by
    # the server, and the client then sends the startup message
    while True:
        head = await reader.readexactly(4)
        (length,) = struct.unpack("!I", head)
        body = await reader.readexactly(length - 4)
        writer.write(head + body)
        if length != 8 or struct.unpack("!I", body)[0] not in (80877103, 80877104):
            break
    while True:
        kind = await reader.read(1)
        if not kind:
            break
        (length,) = struct.unpack("!I", await reader.readexactly(4))
        body = await reader.readexactly(length - 4)
        if kind in (b"Q", b"P"):
            body = rewrite_message(kind, body, names)
        writer.write(kind + struct.pack("!I", len(body) + 4) + body)
        await writer.drain()


async def handle(client_reader, client_writer, pg_port):
    server_reader, server_writer = await asyncio.open_connection("127.0.0.1", pg_port)
    try:
        await asyncio.gather(client_to_server(client_reader, server_writer, NAMES), server_to_client(server_reader, client_writer, NAMES))
    except (asyncio.IncompleteReadError, ConnectionError):
        pass
    finally:
        server_writer.close()
        client_writer.close()


async def main(listen_port, pg_port):
    server = await asyncio.start_server(lambda r, w: handle(r, w, pg_port), "127.0.0.1", listen_port)
    async with server:
        await server.serve_forever()


if __name__ == "__main__":
    asyncio.run(main(int(sys.argv[1]), int(sys.argv[2])))
