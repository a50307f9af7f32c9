#!/usr/bin/env bash
# Builds the plug-in, the stand-ins and the tests, then runs the tests under Mono and Xvfb.
set -euo pipefail
cd "$(dirname "$0")/.."
gcc -shared -fPIC -o stubs/ptyserial.so stubs/ptyserial.c -ldl
dotnet build stubs/DynoHost
dotnet build tests
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
LD_PRELOAD="$PWD/stubs/ptyserial.so" xvfb-run -a mono "$runner" tests/bin/Debug/net48/MelroNix.Tests.dll
