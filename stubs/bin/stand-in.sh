#!/bin/sh
# Stand-in for a Windows program that Mono cannot run here (shutdown.exe, the desktop shell's
# opener, a step's updater): records how it was called, with the time, in
# $WINSTUB_DIR/<its name>.log (default /tmp/winstub) and returns at once. It shuts down, opens
# and installs nothing.
dir="${WINSTUB_DIR:-/tmp/winstub}"
mkdir -p "$dir"
echo "$(date '+%Y/%m/%d %H:%M:%S')	$(basename "$0") $*" >> "$dir/$(basename "$0").log"
