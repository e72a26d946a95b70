#!/usr/bin/env bash
# Builds the parts, the stand-ins and the tests with the dotnet SDK, then runs every test under Mono.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build AppExplorer-UITools.slnx -nologo -v q
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/*/bin/Debug/net48/*.Tests.dll
