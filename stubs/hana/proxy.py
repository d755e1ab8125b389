#!/usr/bin/env python3
"""Stand-in for the HANA server's SQL dialect: a proxy between the ODBC driver and PostgreSQL.

It listens where the framework expects the database (HanaConnStringBuilder appends port 30015),
forwards the PostgreSQL wire protocol and rewrites the SQL text of Query and Parse messages:
  SELECT TOP n ...   ->  SELECT ... LIMIT n
  "Quoted" names     ->  "quoted" (the schema's names are lowercase, as PostgreSQL folds unquoted ones)
Usage: proxy.py LISTEN_PORT POSTGRES_PORT  (both on 127.0.0.1)
"""
import asyncio
import re
import struct
import sys

TOP = re.compile(r"\bSELECT(\s+DISTINCT)?\s+TOP\s+(\d+)\s", re.IGNORECASE)


def rewrite(sql):
    parts = re.split(r"('(?:[^']|'')*')", sql)  # keep string literals as they are
    out = []
    for i, part in enumerate(parts):
        if i % 2 == 0:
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


def rewrite_message(kind, body):
    if kind == b"Q":
        sql = body[:-1].decode()
        return rewrite(sql).encode() + b"\0"
    if kind == b"P":
        name_end = body.index(b"\0")
        sql_end = body.index(b"\0", name_end + 1)
        sql = body[name_end + 1:sql_end].decode()
        return body[:name_end + 1] + rewrite(sql).encode() + body[sql_end:]
    return body


async def client_to_server(reader, writer):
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
            body = rewrite_message(kind, body)
        writer.write(kind + struct.pack("!I", len(body) + 4) + body)
        await writer.drain()


async def pipe(reader, writer):
    while True:
        data = await reader.read(65536)
        if not data:
            break
        writer.write(data)
        await writer.drain()


async def handle(client_reader, client_writer, pg_port):
    server_reader, server_writer = await asyncio.open_connection("127.0.0.1", pg_port)
    try:
        await asyncio.gather(client_to_server(client_reader, server_writer), pipe(server_reader, client_writer))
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
