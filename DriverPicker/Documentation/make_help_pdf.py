#!/usr/bin/env python3
# Writes "Jalrobex ASCOM Server Help.pdf", the help document that the driver-selection window's
# Help menu opens, from the text below: a plain text-only PDF (standard Helvetica fonts, nothing
# embedded). Run: python3 make_help_pdf.py
import os
import textwrap

TITLE = "Jalrobex ASCOM Server Help"

# (style, text): "h1" title, "h2" heading, "p" paragraph, "b" bullet.
CONTENT = [
    ("h1", TITLE),
    ("p", "The driver-selection window"),
    ("p", "The Jalrobex ASCOM Server (MeldaVo Server) is a hub for observatory hardware. Astronomy "
          "programs connect to the hub's own drivers (ProgIDs such as ASCOM.MeldaVo.Focuser), and the "
          "hub passes every call on to the real device driver that you choose in this window. One "
          "connection to the real device is shared by all the programs connected through the hub."),
    ("p", "The window \"Driver Selection for Jalrobex ASCOM Server\" opens when the server "
          "(ASCOM.MeldaVo.Server.exe) is started with no argument, and from the Setup dialog of any of "
          "the hub's drivers. It stays on top of other windows."),
    ("h2", "The two tabs and their slots"),
    ("b", "Server 1: Telescope, Camera, Focuser, Filter Wheel, Rotator, Switch, Dome, Video, Safety "
          "Monitor and Obs Cond (Observing Conditions). Programs reach these slots as "
          "ASCOM.MeldaVo.<device>, listed as \"MeldaVo Server\" in the ASCOM Chooser."),
    ("b", "Server 2: Camera 2, Focuser 2, Filter Wheel 2, Rotator 2, Switch 2, Video 2 and Safety "
          "Monitor 2. Programs reach these as ASCOM.MeldaVo 2.<device>, listed as \"MeldaVo Server 2\"."),
    ("p", "Each slot shows the ProgID of the real driver chosen for it, or \"None Selected\" when no "
          "driver has been chosen yet."),
    ("h2", "Choose"),
    ("p", "Choose opens the ASCOM Chooser for the slot's device type, starting at the current choice, "
          "and hides this window while the Chooser is open. Select the real driver and press OK: the "
          "choice is stored at once, there is nothing else to save. Cancel keeps the old choice. The "
          "hub's own drivers (any ProgID containing \"ASCOM.MeldaVo\") cannot be chosen for a slot: the "
          "window answers \"Unacceptable Choice\" and keeps the old choice. Do not choose the Jalrobex "
          "ASCOM Server here."),
    ("h2", "Setup"),
    ("p", "Setup opens the setup dialog of the driver chosen for the slot, so that the real device can "
          "be set up (port, options and so on). When no driver is chosen (\"None Selected\") or the "
          "driver cannot be started, its error message is shown instead."),
    ("h2", "The Help menu"),
    ("b", "Help opens this document (Documentation\\Jalrobex ASCOM Server Help.pdf beside "
          "DriverPicker.dll) in your PDF viewer. When it cannot be opened, \"Documentation Load "
          "Failure\" is shown with the reason."),
    ("b", "About shows the product's name, version and whom to contact."),
    ("b", "License has no action in this window."),
    ("b", "Check For Updates compares this version with the newest one named by the update source and "
          "shows the answer in a small window: either that a newer version is available, or that this "
          "version is the current one. The update source is set by the environment variable "
          "JALROBEX_UPDATE_SOURCE: a web address, a file:// address or a file path of a plain text "
          "document holding the newest version (a line such as 1.2.0.0, or MeldaVoServer=1.2.0.0). "
          "When it is not set or cannot be reached, \"Error preforming version check\" is shown."),
    ("h2", "Exit and Close"),
    ("p", "Exit (in the menu bar) and the Close button close the window. Every choice was stored when "
          "it was made, so nothing is lost."),
    ("h2", "When the window cannot read the stored choices"),
    ("p", "If the stored choices cannot be read when the window opens, it says \"Error starting drivers. "
          "Attempting repairs.\", starts ASCOM.MeldaVo.Server.exe /register to register the hub's "
          "drivers again, and closes. Start the server again afterwards. If the problem stays, contact "
          "Jalrobex support."),
    ("h2", "The log"),
    ("p", "The hub and its drivers write what they do, time-stamped, to Jalrobex/Logs/EventLog.txt in "
          "the local application data folder (under mono on Linux: ~/.local/share/Jalrobex/Logs/EventLog.txt)."),
]

STYLES = {"h1": ("F2", 20, 30), "h2": ("F2", 13, 24), "p": ("F1", 11, 18), "b": ("F1", 11, 18)}
WRAP = {"h1": 60, "h2": 80, "p": 92, "b": 88}
LEFT, TOP, BOTTOM, LEADING = 60, 740, 60, 14


def escape(text):
    return text.replace("\\", "\\\\").replace("(", "\\(").replace(")", "\\)")


def layout():
    pages, ops, y, previous = [], [], TOP, None
    for index, (style, text) in enumerate(CONTENT):
        font, size, space = STYLES[style]
        if previous == "h2":
            space = 6
        lines = textwrap.wrap(text, WRAP[style])
        needed = LEADING * len(lines)
        if style == "h2":
            # A heading stays on the page of the paragraph that follows it.
            needed += 6 + LEADING * len(textwrap.wrap(CONTENT[index + 1][1], WRAP[CONTENT[index + 1][0]]))
        if y - space - needed < BOTTOM:
            pages.append(ops)
            ops, y = [], TOP
        y -= space if ops else 0
        previous = style
        for i, line in enumerate(lines):
            x = LEFT
            if style == "b":
                x = LEFT + 14
                if i == 0:
                    ops.append("BT /%s %d Tf %d %d Td (-) Tj ET" % (font, size, LEFT + 4, y))
            ops.append("BT /%s %d Tf %d %d Td (%s) Tj ET" % (font, size, x, y, escape(line)))
            y -= LEADING
    pages.append(ops)
    return pages


def write(path):
    pages = layout()
    objects = ["<< /Type /Catalog /Pages 2 0 R >>", None,
               "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
               "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica-Bold /Encoding /WinAnsiEncoding >>"]
    kids = []
    for number, ops in enumerate(pages, 1):
        ops = ops + ["BT /F1 9 Tf 290 30 Td (%d) Tj ET" % number]
        stream = "\n".join(ops)
        objects.append("<< /Length %d >>\nstream\n%s\nendstream" % (len(stream), stream))
        objects.append("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] "
                       "/Resources << /Font << /F1 3 0 R /F2 4 0 R >> >> /Contents %d 0 R >>" % (len(objects)))
        kids.append("%d 0 R" % len(objects))
    objects[1] = "<< /Type /Pages /Kids [%s] /Count %d >>" % (" ".join(kids), len(kids))
    objects.append("<< /Title (%s) >>" % TITLE)

    out = "%PDF-1.4\n"
    offsets = []
    for number, body in enumerate(objects, 1):
        offsets.append(len(out))
        out += "%d 0 obj\n%s\nendobj\n" % (number, body)
    xref = len(out)
    out += "xref\n0 %d\n0000000000 65535 f \n" % (len(objects) + 1)
    out += "".join("%010d 00000 n \n" % offset for offset in offsets)
    out += "trailer\n<< /Size %d /Root 1 0 R /Info %d 0 R >>\nstartxref\n%d\n%%%%EOF\n" % (
        len(objects) + 1, len(objects), xref)
    with open(path, "w", encoding="latin-1", newline="\n") as f:
        f.write(out)


if __name__ == "__main__":
    write(os.path.join(os.path.dirname(os.path.abspath(__file__)), TITLE + ".pdf"))
