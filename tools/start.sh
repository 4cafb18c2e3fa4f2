#!/usr/bin/env bash
# Starts the program: builds it if needed, makes the configured folders and runs it under Mono
# from the checkout's root (which holds tessdata), under Xvfb when no display is set.
set -euo pipefail
cd "$(dirname "$0")/.."
exe=src/bin/Debug/net48/BridaTra.exe
[ -f "$exe" ] || bash tools/setup.sh
mkdir -p data/temp data/output data/avis
# The database (DBPath in App.config), made from the schema on first start.
[ -f data/BridaTra.db ] || sqlite3 data/BridaTra.db < src/schema.sql
export MONO_IOMAP=all
if [ -z "${DISPLAY:-}" ]; then
  exec xvfb-run -a mono "$exe" "$@"
fi
exec mono "$exe" "$@"
