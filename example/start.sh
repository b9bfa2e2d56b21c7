#!/usr/bin/env bash
# Starts the server stand-in (stubs/GameServer), runs the game with the lines typed on standard
# input, and stops the server when the game ends. The engine's log goes to standard error.
set -e
cd "$(dirname "$0")/.."
dotnet build example/Example.csproj -nologo -v q >&2
dotnet build stubs/GameServer/GameServer.csproj -nologo -v q >&2
port=${GAME_SERVER_PORT:-8086}
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll "$port" &
server=$!
trap 'kill $server 2>/dev/null' EXIT
for i in $(seq 50); do (echo > /dev/tcp/127.0.0.1/$port) 2>/dev/null && break; sleep 0.1; done
http_proxy=http://127.0.0.1:$port dotnet example/bin/Debug/net10.0/Example.dll
