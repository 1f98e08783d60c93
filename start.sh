#!/bin/sh
# Starts the program as a user would: WellaVia.Console.exe [NoCheckForUpdates] [HardDiskMode],
# from the install folder ($WELLAVIA_INSTALL, default install/), under Mono. Run ./build.sh first,
# and give it a display (e.g. Xvfb :99 & export DISPLAY=:99).
set -e
cd "$(dirname "$0")"
root=$(pwd)
install="${WELLAVIA_INSTALL:-$root/install}"
sh stubs/printer.sh > /dev/null
if [ ! -d "$install" ]; then
	sh stubs/install-sample-content.sh "$install"
fi
cp -r bin/. "$install"
cd "$install"
PATH="$root/stubs/bin:$PATH" exec mono WellaVia.Console.exe "$@"
