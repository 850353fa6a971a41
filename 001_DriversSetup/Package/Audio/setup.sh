#!/bin/sh
# Sample driver installer: harmless, it only says what it would install.
echo "Installing the Audio driver $*"
sleep 1
