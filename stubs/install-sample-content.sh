#!/bin/sh
# STAND-IN for the product's installer and its installed archive (the Elvivia issues, database, covers and full-text
# index that the real installer copies from the discs).
#
# Makes <installFolder> hold a small sample archive (5 issues of 1957 and 1958) with bin/SampleContent.exe
# (stubs/SampleContent): Database/Elvivia.db and ReadingList.db, Issues/*.djvu, Covers/, Thumbnails/ and Index/,
# then sets HKLM Software\Weltalix\WellaVia\Elvivia InstallDirectory to it (Mono: /etc/mono/registry, so run as root).
# Needs imagemagick and djvulibre-bin. Safe to run again: the files are made anew.
#
# Usage: sh stubs/install-sample-content.sh <installFolder>      e.g. /tmp/wv-install

set -e

if [ $# -ne 1 ]; then
	echo "Usage: $0 <installFolder>" >&2
	exit 2
fi

main=$(cd "$(dirname "$0")/.." && pwd)

if [ ! -f "$main/bin/SampleContent.exe" ]; then
	echo "$0: $main/bin/SampleContent.exe is not built: run $main/build.sh first" >&2
	exit 1
fi

mkdir -p "$1"
exec mono "$main/bin/SampleContent.exe" "$1"
