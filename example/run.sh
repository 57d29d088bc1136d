#!/usr/bin/env bash
# Starts the server stand-in, runs the app (the example host) against it with stdin passed through, stops the server on exit.
set -u
cd "$(dirname "$0")/.."
export PORT="${PORT:-5080}" VOICE_PORT="${VOICE_PORT:-5081}"
export STUB_SERVER="${STUB_SERVER:-http://127.0.0.1:$PORT}" VOICE_SERVER="${VOICE_SERVER:-127.0.0.1:$VOICE_PORT}"
export DEVICE_SN="${DEVICE_SN:-PA7H10MGH0001}"
LOG="${SERVER_LOG:-${TMPDIR:-/tmp}/vr-stub-server.log}"
node stubs/server/server.js </dev/null >"$LOG" 2>&1 &
SERVER=$!
trap 'kill $SERVER 2>/dev/null; wait $SERVER 2>/dev/null' EXIT
for _ in $(seq 100); do
  grep -q "server ready" "$LOG" 2>/dev/null && break
  (exec 3<>"/dev/tcp/127.0.0.1/$PORT") 2>/dev/null && break
  kill -0 $SERVER 2>/dev/null || { echo "server stand-in failed to start:" >&2; cat "$LOG" >&2; exit 1; }
  sleep 0.1
done
echo "server stand-in on 127.0.0.1:$PORT (voice $VOICE_PORT), log in $LOG; device $DEVICE_SN" >&2
dotnet run --project example
