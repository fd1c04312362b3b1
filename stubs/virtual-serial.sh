#!/usr/bin/env bash
# Stand-in for the sensor device: a virtual serial port. Builds the LD_PRELOAD library
# (pty_ioctl.c) into stubs/bin/, then links a pty pair with socat: the programs open PORT, and
# whatever is written to SENSOR arrives there as if the sensor had sent it. Runs until stopped.
# Usage: stubs/virtual-serial.sh [PORT] [SENSOR]   (defaults /dev/ttyUSB9 and /tmp/sensor)
set -e
here=$(cd "$(dirname "$0")" && pwd)
port=${1:-/dev/ttyUSB9}
sensor=${2:-/tmp/sensor}
mkdir -p "$here/bin"
gcc -shared -fPIC -O2 -o "$here/bin/pty_ioctl.so" "$here/pty_ioctl.c" -ldl
echo "Port to choose in the program: $port"
echo "Start the program with:        LD_PRELOAD=$here/bin/pty_ioctl.so mono <program>.exe"
echo "Write sensor lines into:       $sensor   e.g. printf '1,2\\n3,4\\n' > $sensor"
exec socat pty,raw,echo=0,link="$port" pty,raw,echo=0,link="$sensor"
