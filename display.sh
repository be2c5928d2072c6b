#!/usr/bin/env bash
# Sourced by test.sh and security.sh: installs Mono and Xvfb where they are missing, sets
# MONO_IOMAP=all, and starts Xvfb when there is no display.
if ! command -v mono >/dev/null || ! command -v Xvfb >/dev/null; then
    apt-get update -qq && apt-get install -y -qq mono-devel xvfb >/dev/null
fi
export MONO_IOMAP=all
if [ -z "${DISPLAY:-}" ]; then
    n=90
    while [ -e "/tmp/.X$n-lock" ]; do n=$((n + 1)); done
    Xvfb ":$n" -screen 0 1280x1024x24 >/dev/null 2>&1 &
    xvfb_pid=$!
    export DISPLAY=":$n"
    echo "Display: $DISPLAY (Xvfb)"
    sleep 1
fi
