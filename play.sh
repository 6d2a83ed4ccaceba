#!/usr/bin/env bash
# Starts the vocabulary server stand-in on 127.0.0.1 and the player together, pointed at it by
# http_proxy. Commands (shared/PLAYER.md) are read from standard input; an argument names the folder
# for progress files and PlayerPrefs (default: playerdata).
set -euo pipefail
cd "$(dirname "$0")"
port=${PORT:-5080}
dotnet build stubs/Player -nologo -v q >&2
dotnet build stubs/VocabServer -nologo -v q >&2
dotnet stubs/VocabServer/bin/Debug/net10.0/VocabServer.dll "$port" >/dev/null &
server=$!
trap 'kill $server' EXIT
for i in $(seq 100); do (echo >"/dev/tcp/127.0.0.1/$port") 2>/dev/null && break; sleep 0.1; done
http_proxy=http://127.0.0.1:$port dotnet stubs/Player/bin/Debug/net10.0/Player.dll "$@"
