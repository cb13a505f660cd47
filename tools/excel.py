#!/usr/bin/env python3
"""Writes src/Resources/Data/excel/<table>.bytes from data/excel/<table>.tsv.

A .tsv holds a header line of column names, then one row a line, cells split by tabs.
A .bytes holds the row count and the column count (int32, big-endian), then every cell,
row by row, as EndianBinaryReader.ReadUTF reads it: a 2-byte big-endian length and UTF-8."""
import glob
import os
import struct

root = os.path.join(os.path.dirname(os.path.abspath(__file__)), "..")
out_dir = os.path.join(root, "src", "Resources", "Data", "excel")
os.makedirs(out_dir, exist_ok=True)
for tsv in sorted(glob.glob(os.path.join(root, "data", "excel", "*.tsv"))):
    with open(tsv, encoding="utf-8") as f:
        lines = [line.rstrip("\r\n") for line in f if line.strip()]
    header, rows = lines[0].split("\t"), [line.split("\t") for line in lines[1:]]
    data = bytearray(struct.pack(">ii", len(rows), len(header)))
    for row in rows:
        if len(row) != len(header):
            raise SystemExit("%s: %d cells, %d columns: %s" % (tsv, len(row), len(header), row))
        for cell in row:
            b = cell.encode("utf-8")
            data += struct.pack(">H", len(b)) + b
    name = os.path.splitext(os.path.basename(tsv))[0]
    with open(os.path.join(out_dir, name + ".bytes"), "wb") as f:
        f.write(data)
    print(name, len(rows), "rows")
