#!/bin/sh
# Builds every project into bin/ and runs the tests (under Xvfb: the tests create controls).
set -e
cd "$(dirname "$0")"
dotnet build WellaVia.slnx -nologo -v q
xvfb-run -a mono "$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" bin/WellaVia.Tests.dll -noappdomain
