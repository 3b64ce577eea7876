#!/usr/bin/env bash
# Starts the game through host/, with the time server stand-in (stubs/TimeServer) on this machine.
# Commands are read from standard input (see README); the time server stops when the host ends.
set -e
cd "$(dirname "$0")/.."
dotnet build stubs/TimeServer/TimeServer.csproj -o out/timeserver -v q -nologo >/dev/null
dotnet build host/Host.csproj -o out/host -v q -nologo >/dev/null
dotnet out/timeserver/TimeServer.dll 18080 >/dev/null &
server=$!
trap 'kill $server' EXIT
SERVER_TIME_URL=http://127.0.0.1:18080/ dotnet out/host/Host.dll
