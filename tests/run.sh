#!/usr/bin/env bash
# Builds the library, the updater and the tests, then runs every test under Mono.
# From the project root: xvfb-run -a env LANG=zh_CN.GBK LC_ALL=zh_CN.GBK MONO_IOMAP=all bash tests/run.sh
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build tests/Tests.csproj -nologo -v q
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
mono "$runner" tests/bin/Debug/net48/Tests.dll -noshadow -parallel none
