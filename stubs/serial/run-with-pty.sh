#!/usr/bin/env bash
# Stand-in for serial hardware: starts socat with a pseudo-terminal pair, one end linked as
# $SERIAL_PORT (/dev/ttyS90, which Mono lists among the serial ports) and the other at
# $SERIAL_PEER, which plays the device's end. Runs the given command with the modem-line
# library of modemlines.c preloaded, then stops socat.
# Usage: stubs/serial/run-with-pty.sh COMMAND [ARG...]
set -u
here=$(cd "$(dirname "$0")" && pwd)
lib="$here/bin/modemlines.so"
if [ ! "$lib" -nt "$here/modemlines.c" ]; then
  mkdir -p "$here/bin"
  gcc -shared -fPIC -O2 -o "$lib" "$here/modemlines.c" -ldl || exit 1
fi
export SERIAL_PORT=${SERIAL_PORT:-/dev/ttyS90}
export SERIAL_PEER=${SERIAL_PEER:-/tmp/ttyS90.peer}
socat pty,raw,echo=0,link="$SERIAL_PORT" pty,raw,echo=0,link="$SERIAL_PEER" &
socat_pid=$!
for _ in $(seq 50); do
  [ -e "$SERIAL_PORT" ] && [ -e "$SERIAL_PEER" ] && break
  sleep 0.1
done
LD_PRELOAD="$lib${LD_PRELOAD:+:$LD_PRELOAD}" "$@"
rc=$?
kill "$socat_pid" 2>/dev/null
wait "$socat_pid" 2>/dev/null
exit $rc
