#!/usr/bin/env bash
# Starts the program against the instrument stand-in. A socat pseudo-terminal pair stands in for
# the RS232 cable: the program's end is linked as /dev/ttyUSB-instrument, a name that the
# program's own port search lists, and the instrument stand-in answers on the other end from
# stubs/instrument/sample.txt. Lines typed here are sent as readings while a measurement is on.
# Arguments go to the instrument stand-in (--remote-disabled: it refuses remote mode).
set -eu
cd "$(dirname "$0")/.."
dotnet build -nologo -v q src/dynaROCK_MiniRemote.csproj
dotnet build -nologo -v q stubs/instrument/Instrument.csproj
port=/dev/ttyUSB-instrument
far=$(mktemp -d)/instrument
socat pty,raw,echo=0,link=$port pty,raw,echo=0,link="$far" &
pids=$!
trap 'kill $pids 2>/dev/null' EXIT
while [ ! -e $port ] || [ ! -e "$far" ]; do sleep 0.1; done
mono stubs/instrument/bin/Debug/net48/Instrument.exe "$far" stubs/instrument/sample.txt "$@" <&0 &
pids="$pids $!"
mono src/bin/Debug/net48/dynaROCK_MiniRemote.exe
