#!/usr/bin/env bash
# The start: builds the game, starts the server stand-in (stubs/Server) on the port that
# src/ServerSetting.cs names unless one already answers there, then runs the game with its save
# folder; the typed commands of ENGINE.md come on standard input.
#   bash play/start.sh [save folder]        (default ./save; the server keeps its data in ./.server)
set -euo pipefail
cd "$(dirname "$0")/.."
save="$(realpath -m "${1:-save}")"
port=$(grep -o '127.0.0.1:[0-9]*' src/ServerSetting.cs | cut -d: -f2)
for project in play/Play.csproj stubs/Server/Server.csproj; do
  log=$(dotnet build "$project" -nologo -v q 2>&1) || { echo "$log" >&2; exit 1; }
done
up() { (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; }
if ! up; then
  dotnet stubs/Server/bin/Debug/net10.0/Server.dll --port "$port" --data .server \
    --config src/Resources/wordScape/Config/cross_config.json >/dev/null 2>&1 &
  server=$!
  trap 'kill $server 2>/dev/null' EXIT
  for _ in $(seq 50); do up && break; sleep 0.1; done
fi
dotnet play/bin/Debug/net10.0/Play.dll "$save"
