#!/usr/bin/env bash
# Builds the program and its tests, then runs the tests under Mono inside a virtual X display.
set -eu
cd "$(dirname "$0")/.."
dotnet build -nologo -v q tests/dynaROCK_MiniRemote.Tests.csproj
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    tests/bin/Debug/net48/dynaROCK_MiniRemote.Tests.dll -parallel none
