#!/usr/bin/env bash
# Builds the program, the stand-ins and the tests, then runs every test inside the loopback-only namespace.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build tests/AlveLix.Tests/AlveLix.Tests.csproj
NS=$(bash scripts/netns.sh)
ip netns exec "$NS" env MONO_IOMAP=all xvfb-run -a dotnet test tests/AlveLix.Tests/AlveLix.Tests.csproj --no-build
