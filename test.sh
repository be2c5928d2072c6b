#!/usr/bin/env bash
# Installs what is missing, builds the program and runs its tests under Mono.
cd "$(dirname "$0")" || exit 1
. ./display.sh
trap '[ -n "$xvfb_pid" ] && kill "$xvfb_pid"' EXIT
dotnet test tests/Security.Tests "$@"
