#!/usr/bin/env bash
# Builds the stand-ins, the library, the updater and the tests, then runs every test under Mono.
# From the project root: xvfb-run -a env LANG=zh_CN.GBK LC_ALL=zh_CN.GBK MONO_IOMAP=all bash tests/run.sh
set -euo pipefail
cd "$(dirname "$0")/.."
bash stubs/build.sh
dotnet build tests/Tests.csproj -nologo -v q
export MONO_PATH="$PWD/stubs/System.Management/bin/Debug/net48"
export LD_LIBRARY_PATH="$PWD/stubs/bin${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
mono "$runner" tests/bin/Debug/net48/Tests.dll -noshadow -parallel none
