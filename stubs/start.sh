#!/usr/bin/env bash
# Starts the server stand-in and the app on the device stand-in; the server stops when the device quits.
# Arguments go to the device (--fresh: start from a fresh install). Commands are read from standard input.
set -e
cd "$(dirname "$0")/.."
dotnet build stubs/Server/GarneTec.Server.csproj -nologo -v q >/dev/null
dotnet build stubs/Device/GarneTec.Device.csproj -nologo -v q >/dev/null
export GARNETEC_API_URL="${GARNETEC_API_URL:-http://127.0.0.1:5080}"
export GARNETEC_GEOCODE_URL="${GARNETEC_GEOCODE_URL:-$GARNETEC_API_URL}"
log="$(mktemp)"
dotnet stubs/Server/bin/Debug/net10.0/GarneTec.Server.dll --urls "$GARNETEC_API_URL" >"$log" 2>&1 &
server=$!
trap 'kill $server 2>/dev/null; rm -f "$log"' EXIT
until grep -q "Listening on" "$log"; do
    kill -0 $server 2>/dev/null || { cat "$log"; exit 1; }
    sleep 0.2
done
dotnet stubs/Device/bin/Debug/net10.0/GarneTec.Device.dll "$@"
