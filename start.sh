#!/usr/bin/env bash
# Starts the monitor stand-in on 127.0.0.1:6606 and the program, both inside the loopback-only namespace.
# Program switches (/inhouse, /setup, /remote, /autostart) are passed on.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build src/AlveLix.csproj
dotnet build stubs/Monitor/Monitor.csproj
NS=$(bash scripts/netns.sh)
ip netns exec "$NS" mono stubs/Monitor/bin/Debug/net48/Monitor.exe 6606 &
MON=$!
trap 'kill $MON 2>/dev/null || true' EXIT
X=(); [ -n "${DISPLAY:-}" ] || X=(xvfb-run -a)
ip netns exec "$NS" env MONO_IOMAP=all "${X[@]}" mono src/bin/Debug/net48/AlveLix.exe "$@"
