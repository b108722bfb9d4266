#!/usr/bin/env bash
# Starts GalmeVio here: the database, the game server's stand-in in the background (unless one
# already answers at GALMEVIO_SERVER; its arguments are this script's), then the phone's
# stand-in in front, which reads commands from standard input.
set -euo pipefail
cd "$(dirname "$0")"
bash db/setup.sh
dotnet build -v q -nologo stubs/GameServer >/dev/null
dotnet build -v q -nologo stubs/Host >/dev/null
server="${GALMEVIO_SERVER:-127.0.0.1:7777}"
if ! (exec 3<>"/dev/tcp/${server%:*}/${server#*:}") 2>/dev/null; then
    dotnet run --no-build --project stubs/GameServer -- "$@" &
    trap 'kill $! 2>/dev/null' EXIT
    for _ in $(seq 50); do (exec 3<>"/dev/tcp/${server%:*}/${server#*:}") 2>/dev/null && break; sleep 0.2; done
fi
dotnet run --no-build --project stubs/Host
