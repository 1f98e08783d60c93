#!/bin/sh
# STAND-IN for a real printer, which this machine does not have.
#
# WellaVia prints issues with System.Drawing.Printing.PrintDocument.  Under Mono
# on Linux that needs a CUPS printer.  This script makes one that writes PDF
# files instead of paper:
#   - installs cups and printer-driver-cups-pdf with apt-get when missing
#     (as root),
#   - starts the CUPS scheduler (cupsd) when it is not running,
#   - adds the cups-pdf queue "PDF" and makes it the default printer,
#   - prints the directory where the printed PDFs land (the "Out" setting of
#     /etc/cups/cups-pdf.conf, ${HOME}/PDF by default: /root/PDF for root).
# It is safe to run again: whatever is already set up is left as it is.
#
# Usage: sh stubs/printer.sh        (as root)
# Look at a printed page: pdftoppm -png -r 50 ~/PDF/<job>.pdf /tmp/page

set -u

PRINTER=PDF
PPD=lsb/usr/cups-pdf/CUPS-PDF_opt.ppd
CUPS_PDF_CONF=/etc/cups/cups-pdf.conf

say() {
	echo "printer.sh: $*"
}

fail() {
	echo "printer.sh: $*" >&2
	exit 1
}

# --- 1. packages -----------------------------------------------------------
if ! command -v cupsd >/dev/null 2>&1 || [ ! -x /usr/lib/cups/backend/cups-pdf ]; then
	if [ "$(id -u)" -ne 0 ] || ! command -v apt-get >/dev/null 2>&1; then
		fail "cups and printer-driver-cups-pdf are not installed; as root run: apt-get update && apt-get install -y cups printer-driver-cups-pdf"
	fi
	say "installing cups and printer-driver-cups-pdf"
	apt-get update >/dev/null || fail "apt-get update failed"
	DEBIAN_FRONTEND=noninteractive apt-get install -y --no-install-recommends \
		cups printer-driver-cups-pdf >/dev/null || fail "apt-get install failed"
fi

# --- 2. scheduler ----------------------------------------------------------
scheduler_running() {
	lpstat -r 2>/dev/null | grep -q "scheduler is running"
}

if scheduler_running; then
	say "CUPS scheduler already running"
else
	say "starting CUPS scheduler (cupsd)"
	mkdir -p /run/cups 2>/dev/null
	cupsd || fail "cupsd did not start"
	i=0
	while ! scheduler_running; do
		i=$((i + 1))
		if [ "$i" -gt 10 ]; then
			fail "CUPS scheduler not answering after 10 s (see /var/log/cups/error_log)"
		fi
		sleep 1
	done
fi

# --- 3. the PDF queue ------------------------------------------------------
if lpstat -v "$PRINTER" >/dev/null 2>&1; then
	say "printer $PRINTER already exists"
else
	say "adding printer $PRINTER (cups-pdf)"
	# lpadmin warns that printer drivers are deprecated; the queue works.
	lpadmin -p "$PRINTER" -v cups-pdf:/ -E -m "$PPD" 2>/dev/null \
		|| fail "lpadmin -p $PRINTER failed (is $PPD listed by 'lpinfo -m'?)"
fi
# enabled and accepting jobs, also after an earlier job error stopped it
cupsenable "$PRINTER" || fail "cupsenable $PRINTER failed"
cupsaccept "$PRINTER" || fail "cupsaccept $PRINTER failed"

if lpstat -d 2>/dev/null | grep -q ": $PRINTER\$"; then
	say "$PRINTER is already the default printer"
else
	say "making $PRINTER the default printer"
	lpadmin -d "$PRINTER" || fail "lpadmin -d $PRINTER failed"
fi

# --- 4. where the PDFs land ------------------------------------------------
# cups-pdf writes to its "Out" directory, with ${HOME} and ${USER} standing for
# the home and name of the user who printed (here: whoever runs this script).
user=$(id -un)
home=$(getent passwd "$user" | cut -d: -f6)
[ -n "$home" ] || home=${HOME:-/root}
out=
if [ -r "$CUPS_PDF_CONF" ]; then
	out=$(sed -n 's/^[[:space:]]*Out[[:space:]][[:space:]]*//p' "$CUPS_PDF_CONF" | tail -n 1)
fi
[ -n "$out" ] || out='${HOME}/PDF'
out=$(printf '%s\n' "$out" | sed -e "s|\${HOME}|$home|g" -e "s|\${USER}|$user|g")

say "ready: default printer $(lpstat -d | sed 's/.*: //')"
say "printed PDFs land in $out/"
