#!/usr/bin/env bash
# Starts Security.exe [command] [arguments] under Mono, building it first when needed.
cd "$(dirname "$0")" || exit 1
. ./display.sh
exe=src/bin/Debug/net48/Security.exe
[ -f "$exe" ] || dotnet build src/Security.csproj -nologo -v q >/dev/null || exit 1
mono "$exe" "$@"
