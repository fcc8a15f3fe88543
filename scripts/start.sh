#!/usr/bin/env bash
# Starts the program as a service would run: builds it, registers the https certificate, then runs
# DranoNex.exe under mono-service in the foreground (Ctrl+C stops it).
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
dotnet build "$root/011_DranoNex/DranoNex.csproj" -v q -nologo
bin="$root/011_DranoNex/bin/Debug"
bash "$root/scripts/https-cert.sh" "$bin/TWS_Settings.ini"
cd "$bin"
exec mono-service --no-daemon -l:"$bin/DranoNex.lock" DranoNex.exe
