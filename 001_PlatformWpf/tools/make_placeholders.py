#!/usr/bin/env python3
"""Writes the blank placeholder images the shell's XAML names (/Content/Images/...).

The artwork is not part of the repository. Each image gets a fully transparent picture of its kind
and size: the window icon (ICO) and the title bar's settings, minimize, maximize and close buttons
(PNG, 20 x 20). Run from anywhere; files go to Content/Images/.
"""
import os
import struct
import zlib

HERE = os.path.dirname(os.path.abspath(__file__))
IMAGES = os.path.join(HERE, "..", "Content", "Images")

PNGS = ["icon_settings_20px", "minimize", "maximize", "close"]
PNG_SIZE = 20
ICON_SIZE = 32


def png(width, height):
    """A transparent RGBA PNG."""
    def chunk(kind, data):
        body = kind + data
        return struct.pack(">I", len(data)) + body + struct.pack(">I", zlib.crc32(body) & 0xFFFFFFFF)

    row = b"\x00" + b"\x00\x00\x00\x00" * width
    header = struct.pack(">IIBBBBB", width, height, 8, 6, 0, 0, 0)
    return (b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", header) +
            chunk(b"IDAT", zlib.compress(row * height, 9)) + chunk(b"IEND", b""))


def ico(size):
    """A transparent 32-bit ICO with one size x size image (BMP form)."""
    xor = b"\x00\x00\x00\x00" * size * size
    and_row = ((size + 31) // 32) * 4
    mask = b"\xff" * and_row * size
    info = struct.pack("<IiiHHIIiiII", 40, size, size * 2, 1, 32, 0, len(xor) + len(mask), 0, 0, 0, 0)
    image = info + xor + mask
    header = struct.pack("<HHH", 0, 1, 1)
    entry = struct.pack("<BBBBHHII", size % 256, size % 256, 0, 0, 1, 32, len(image), 6 + 16)
    return header + entry + image


def main():
    os.makedirs(IMAGES, exist_ok=True)
    for name in PNGS:
        with open(os.path.join(IMAGES, name + ".png"), "wb") as file:
            file.write(png(PNG_SIZE, PNG_SIZE))
    with open(os.path.join(IMAGES, "icon.ico"), "wb") as file:
        file.write(ico(ICON_SIZE))


if __name__ == "__main__":
    main()
