#!/usr/bin/env bash
# Starts the stand-in blog server on 127.0.0.1, then the client with the stand-in browser on PATH
# and http_proxy pointing at the server (so the ping servers reach it), and stops the server when
# the client ends. Usage: stubs/start.sh [PORT]   (default 8765)
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
port=${1:-8765}
dotnet build "$here/../src" -v quiet -nologo
python3 "$here/blogserver.py" "$port" &
server=$!
trap 'kill $server' EXIT
run=(mono "$here/../src/bin/Debug/net48/Syveren.Blogging.exe")
[ -n "${DISPLAY:-}" ] || run=(xvfb-run -a "${run[@]}")
PATH="$here:$PATH" http_proxy="http://127.0.0.1:$port" "${run[@]}"
