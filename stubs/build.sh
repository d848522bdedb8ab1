#!/usr/bin/env bash
# Builds the stand-ins: libwininet.so and liburlmon.so into stubs/bin (for LD_LIBRARY_PATH), and
# the WMI assembly into stubs/System.Management/bin/Debug/net48 (for MONO_PATH).
set -euo pipefail
cd "$(dirname "$0")"
mkdir -p bin
gcc -shared -fPIC -O2 -o bin/libwininet.so wininet.c
gcc -shared -fPIC -O2 -o bin/liburlmon.so urlmon.c
dotnet build System.Management/System.Management.csproj -nologo -v q
