#!/bin/bash
# Builds the solution and runs the tests under Mono (WinForms tests under Xvfb).
set -e
cd "$(dirname "$0")"
dotnet build Sollavex.slnx -nologo -v q
export MONO_IOMAP=all
xvfb-run -a mono "$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/Debug/net48/Sollavex.Tests.dll
