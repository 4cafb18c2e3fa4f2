#!/usr/bin/env bash
# Installs, builds and runs all the tests under Mono.
set -euo pipefail
cd "$(dirname "$0")/.."
bash tools/setup.sh
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
export MONO_IOMAP=all
# The forms and the message box need a display: Xvfb stands in for one.
xvfb-run -a mono "$runner" tests/BridaTra.Tests/bin/Debug/net48/BridaTra.Tests.dll
