#!/usr/bin/env bash
# Installs what the program needs on a fresh Debian machine, then builds it and its tests.
set -euo pipefail
cd "$(dirname "$0")/.."

packages="mono-runtime mono-devel libmono-system-windows-forms4.0-cil libmono-system-data4.0-cil
  libmono-sqlite4.0-cil libgdiplus ghostscript xvfb xauth liblept5 libtesseract5 libx11-dev gcc sqlite3"
missing=""
for p in $packages; do
  dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"
done
if [ -n "$missing" ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing >/dev/null
fi

dotnet build tests/BridaTra.Tests -nologo -v q
