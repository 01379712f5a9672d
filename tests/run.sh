#!/usr/bin/env bash
# Builds the program, the stand-ins and the tests, then runs the tests under Mono, one class at
# a time, as several classes set the case that CxsCaseHelper shares.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build tests/Tests.csproj -nologo -v q
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
MONO_IOMAP=all mono "$runner" tests/bin/Debug/net48/Tests.dll -noappdomain -parallel none "$@"
