#!/usr/bin/env bash
# Registers a self-signed certificate for the https port of the settings with Mono's HttpListener
# (httpcfg), once: Mono reads it from ~/.config/.mono/httplistener/<port>.cer and .pvk.
set -euo pipefail
settings="${1:-$(dirname "$0")/../TWS_Core/TWS_Settings.ini}"
port=$(sed -n 's/^port_iisapi_ssl=\([0-9]*\).*/\1/p' "$settings")
if httpcfg -list | grep "Port: $port\b" >/dev/null; then exit 0; fi
dir=$(mktemp -d)
openssl req -x509 -newkey rsa:2048 -nodes -keyout "$dir/key.pem" -out "$dir/cert.pem" -days 3650 -subj "/CN=localhost" 2>/dev/null
openssl x509 -in "$dir/cert.pem" -outform der -out "$dir/cert.cer"
openssl rsa -in "$dir/key.pem" -outform PVK -pvk-none -out "$dir/key.pvk" 2>/dev/null
httpcfg -add -port "$port" -cert "$dir/cert.cer" -pvk "$dir/key.pvk" >/dev/null
rm -rf "$dir"
