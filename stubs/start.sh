#!/usr/bin/env bash
# Starts the updater in run/, an installation of the BelsaVia stand-in 1.0.0.0 with the sample belsavia.ini,
# against the update-site stand-in (at 1.0.1.0) on 127.0.0.1:8765, which is also its HTTP proxy.
set -e
cd "$(dirname "$0")/.."
dotnet build src/ZalraVex -o run
dotnet build stubs/BelsaVia -o run
cp stubs/belsavia.ini run/
python3 stubs/site.py run/site 8765 &
trap 'kill $!' EXIT
cd run
http_proxy=http://127.0.0.1:8765 MONO_IOMAP=all LANG=hu_HU.UTF-8 mono ZalraVex.exe
