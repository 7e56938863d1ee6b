#!/bin/sh
# Builds the SAT stand-in (sat.c, one library under the four makers' names) and the kernel32
# shim into the folder given (default: the current folder), for running on Linux/Mono.
# Needs gcc and libxml2-dev (Debian).
set -e
out="${1:-.}"
src="$(cd "$(dirname "$0")" && pwd)"
mkdir -p "$out"
gcc -shared -fPIC -O2 -Wall -o "$out/libSAT.so" "$src/sat.c" $(xml2-config --cflags --libs)
for n in BemaSAT GERSAT dllsat; do cp -f "$out/libSAT.so" "$out/lib$n.so"; done
gcc -shared -fPIC -O2 -Wall -o "$out/libkernel32shim.so" "$src/kernel32shim.c" -ldl
