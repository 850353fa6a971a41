#!/bin/sh
# Sample driver installer: harmless, it only says what it would install.
echo "Installing the Camera driver $*"
sleep 1
