#!/usr/bin/env bash
# Runs the game: starts the server stand-in (stubs/GameServer), waits until it answers, runs host/ with
# http_proxy pointing at it (same options, same standard input), then stops the server.
# Build first: dotnet build host/Host.csproj && dotnet build stubs/GameServer
# Usage: host/play.sh [--scene NAME] [--seed N] < commands     (PORT=5080 by default; set PORT to change it)
set -u
cd "$(dirname "$0")/.."
PORT="${PORT:-5080}"
SERVER=stubs/GameServer/bin/Debug/net10.0/GameServer.dll
GAME=host/bin/Debug/net10.0/Host.dll
for f in "$SERVER" "$GAME"; do
    [ -f "$f" ] || { echo "play.sh: $f is missing: run dotnet build first" >&2; exit 1; }
done

answers() {
    curl -s -o /dev/null --max-time 2 -x "http://127.0.0.1:$PORT" -d action=VCheck http://game-server.example/boats/updateKeys.php
}
if answers; then
    echo "play.sh: something already answers on port $PORT: set PORT to a free one" >&2
    exit 1
fi

LOG="${TMPDIR:-/tmp}/gameserver.$PORT.log"
dotnet "$SERVER" --urls "http://127.0.0.1:$PORT" --messages stubs/GameServer/messages.txt >"$LOG" 2>&1 </dev/null &
SERVER_PID=$!
trap 'kill "$SERVER_PID" 2>/dev/null; wait "$SERVER_PID" 2>/dev/null' EXIT

for i in $(seq 1 80); do
    kill -0 "$SERVER_PID" 2>/dev/null || { echo "play.sh: the server stopped (see $LOG)" >&2; exit 1; }
    answers && break
    [ "$i" = 80 ] && { echo "play.sh: the server does not answer on port $PORT (see $LOG)" >&2; exit 1; }
    sleep 0.25
done

http_proxy="http://127.0.0.1:$PORT" HTTP_PROXY="http://127.0.0.1:$PORT" no_proxy= NO_PROXY= dotnet "$GAME" "$@"
