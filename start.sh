#!/usr/bin/env bash
# The start: builds, starts the game-server stand-in (stubs/Server) and the host, which reads commands
# from standard input; the server stops when the host ends.
set -e
cd "$(dirname "$0")"
# MSBuild would take PLATFORM (the host's setting) as its own Platform, so the build runs without it.
env -u PLATFORM dotnet build Game.sln -v q -nologo >&2
export PORT=${PORT:-5080}
(cd stubs/Server && exec dotnet bin/Debug/net10.0/Server.dll) & server=$!
trap 'kill $server' EXIT
for i in $(seq 100); do (echo > /dev/tcp/127.0.0.1/$PORT) 2>/dev/null && break; sleep 0.1; done
WWW_HOSTS=ws.belberia.com=127.0.0.1:$PORT PLAYERPREFS_FILE=${PLAYERPREFS_FILE:-$PWD/playerprefs.json} dotnet host/bin/Debug/net10.0/Host.dll
