#!/usr/bin/env bash
# Builds the program, starts the update service stand-in on 127.0.0.1:8731 (newest revision: the
# first argument, default 1), then the program (under Xvfb when there is no display).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build JallaLin.slnx -nologo -v q
mono stubs/UpdateService/bin/Debug/UpdateService.exe "${1:-1}" 8731 &
service=$!
trap 'kill $service 2>/dev/null' EXIT
export MONO_IOMAP=all
if [ -n "${DISPLAY:-}" ]; then mono src/bin/Debug/JallaLin.exe; else xvfb-run -a mono src/bin/Debug/JallaLin.exe; fi
