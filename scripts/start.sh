#!/usr/bin/env bash
# Starts the program as a service would run: builds it, registers the https certificate, starts the
# MongoDB and event server stand-ins on the ports of the settings and the web services site (scripts/site.sh),
# then runs DranoNex.exe under mono-service in the foreground (Ctrl+C stops them all).
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
dotnet build "$root/011_DranoNex/DranoNex.csproj" -v q -nologo
dotnet build "$root/stubs/eventserver/EventServer.csproj" -v q -nologo
for project in 019_TWSToolkitWebSvc/TWS_ToolkitWebSvc.csproj 020_BelmeRa/BelmeRa.csproj 021_V3/V3.csproj stubs/adminwebsvc/AdminWebSvc.csproj \
    stubs/ruleswebsvc/RulesWebSvc.csproj stubs/directorywebsvc/DirectoryWebSvc.csproj; do
    dotnet build "$root/$project" -v q -nologo
done
bin="$root/011_DranoNex/bin/Debug"
bash "$root/scripts/https-cert.sh" "$bin/TWS_Settings.ini"
[ -d "$root/stubs/mongodb/node_modules" ] || (cd "$root/stubs/mongodb" && npm ci --no-audit --no-fund)
mongo_port=$(sed -n 's|^MongoDBConnection=mongodb://[^:]*:\([0-9]*\).*|\1|p' "$bin/TWS_Settings.ini")
node "$root/stubs/mongodb/server.js" "$mongo_port" &
mongo=$!
mono "$root/stubs/eventserver/bin/Debug/EventServer.exe" &
eventserver=$!
trap 'kill $mongo $eventserver; bash "$root/scripts/site.sh" stop' EXIT
bash "$root/scripts/site.sh" start
cd "$bin"
# a lock file left by a run that was killed would make mono-service exit at once
rm -f "$bin/DranoNex.lock"
mono-service --no-daemon -l:"$bin/DranoNex.lock" DranoNex.exe
