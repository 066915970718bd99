#!/usr/bin/env bash
# Builds the example and opens its window under a virtual display (or the current one).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build example/Example.csproj
if [ -n "${DISPLAY:-}" ]; then
	mono example/bin/Debug/net48/Example.exe
else
	xvfb-run -a mono example/bin/Debug/net48/Example.exe
fi
