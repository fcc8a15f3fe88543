#!/usr/bin/env bash
# Starts the generic services' scheduled tasks (012: clean-up of recorded calls, database compaction): builds
# the program, starts the MongoDB stand-in on the port of the settings, then runs TWS_GenericServices.exe in the
# foreground (Ctrl+C stops both). Each task runs at the time its parameters give (README).
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
dotnet build "$root/012_TelvirexTWSServerTWSGenericServi/TWS_GenericServices.csproj" -v q -nologo
bin="$root/012_TelvirexTWSServerTWSGenericServi/bin/Debug"
[ -d "$root/stubs/mongodb/node_modules" ] || (cd "$root/stubs/mongodb" && npm ci --no-audit --no-fund)
mongo_port=$(sed -n 's|^MongoDBConnection=mongodb://[^:]*:\([0-9]*\).*|\1|p' "$bin/TWS_Settings.ini")
node "$root/stubs/mongodb/server.js" "$mongo_port" &
mongo=$!
trap 'kill $mongo' EXIT
cd "$bin"
mono TWS_GenericServices.exe
