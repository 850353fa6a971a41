#!/bin/sh
# Sample driver installer: harmless, it only says what it would install.
echo "Installing the Chipset driver $*"
sleep 1
