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

# OCR language data, read from tessdata/ in the working directory (the checkout's root). The code uses the
# legacy and the LSTM engine together, which Debian's LSTM-only tesseract-ocr-eng can't: the npm package
# @tesseract.js-data/eng holds a traineddata with both (folder 4.0.0).
if [ ! -f tessdata/eng.traineddata ]; then
  tmp=$(mktemp -d)
  (cd "$tmp" && npm pack --silent @tesseract.js-data/eng@1.0.0 >/dev/null && tar xzf ./*.tgz package/4.0.0/eng.traineddata.gz)
  mkdir -p tessdata
  gunzip -c "$tmp/package/4.0.0/eng.traineddata.gz" > tessdata/eng.traineddata.part
  mv tessdata/eng.traineddata.part tessdata/eng.traineddata
  rm -rf "$tmp"
fi

dotnet build tests/BridaTra.Tests -nologo -v q
