#!/usr/bin/env python3
"""Writes the blank placeholder images and icons that Properties/Resources.resx names, and those
the shell's XAML names (Platform.Wpf's /Content/Images/...).

The brand artwork is not part of the repository. Each resource gets a fully transparent image of
its kind (PNG for the bitmaps, ICO for the icons), so the strongly typed Resources class loads
real System.Drawing.Bitmap and Icon objects. The shell gets its window icon (ICO) and the title
bar's settings, minimize, maximize and close buttons (PNG, 20 x 20). Run from anywhere; files go
to src/Resources/ and to Platform.Wpf/Content/Images/.
"""
import os
import struct
import zlib

HERE = os.path.dirname(os.path.abspath(__file__))
IMAGES = os.path.join(HERE, "..", "src", "Resources", "Images")
ICONS = os.path.join(HERE, "..", "src", "Resources", "Icons")
SHELL_IMAGES = os.path.join(HERE, "..", "..", "Platform.Wpf", "Content", "Images")

# name -> (width, height)
BITMAPS = {}
for name in ["LoadingImage", "LoadingImageDynamic", "LoadingImageELVENO", "LoadingImageLanverel",
             "LoadingImageNORVEVEX", "LoadingImageNorronor", "LoadingImageTorrizo",
             "Loading_NORMEREL", "loading_DORTELIN"]:
    BITMAPS[name] = (64, 64)
for name in ["logo_alnolor", "logo_dynamic", "logo_lanverel", "logo_norronor", "logo_torrizo",
             "Logo_ELVENO"]:
    BITMAPS[name] = (200, 50)
for name in ["logowide_DORTELIN", "logowide_NORVEVEX1", "logowide_NormeRel"]:
    BITMAPS[name] = (400, 50)
for name in ["splash_screen_background_daldabex", "splash_screen_background_dynamic",
             "splash_screen_background_ELVENO", "splash_screen_background_lanverel",
             "splash_screen_background_norronor", "splash_screen_background_torrizo",
             "splash_screen_DORTELIN", "splash_screen_NORMEREL", "splash_screen_NORVEVEX1"]:
    BITMAPS[name] = (600, 400)

ICON_NAMES = ["TORRIZO", "lanverel", "norronor", "logo_DORTELIN", "logo_NORMEREL1", "logo_NORVEVEX",
              "platform", "platform_dynamic"]
ICON_SIZE = 32

SHELL_PNGS = ["icon_settings_20px", "minimize", "maximize", "close"]
SHELL_PNG_SIZE = 20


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
    """A transparent 32-bit ICO with one size x size image (BMP form, the most widely read)."""
    xor = b"\x00\x00\x00\x00" * size * size
    and_row = ((size + 31) // 32) * 4
    mask = b"\xff" * and_row * size
    info = struct.pack("<IiiHHIIiiII", 40, size, size * 2, 1, 32, 0, len(xor) + len(mask), 0, 0, 0, 0)
    image = info + xor + mask
    header = struct.pack("<HHH", 0, 1, 1)
    entry = struct.pack("<BBBBHHII", size % 256, size % 256, 0, 0, 1, 32, len(image), 6 + 16)
    return header + entry + image


def write(folder, name, data):
    os.makedirs(folder, exist_ok=True)
    with open(os.path.join(folder, name), "wb") as f:
        f.write(data)


def main():
    for name, (width, height) in BITMAPS.items():
        write(IMAGES, name + ".png", png(width, height))
    for name in ICON_NAMES:
        write(ICONS, name + ".ico", ico(ICON_SIZE))
    for name in SHELL_PNGS:
        write(SHELL_IMAGES, name + ".png", png(SHELL_PNG_SIZE, SHELL_PNG_SIZE))
    write(SHELL_IMAGES, "icon.ico", ico(ICON_SIZE))


if __name__ == "__main__":
    main()
