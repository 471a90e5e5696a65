#!/usr/bin/env bash
# Builds every part (the .NET projects and the NCMgr.dll stand-in) and runs all tests under Mono.
set -euo pipefail
cd "$(dirname "$0")"

dotnet build MyIP.slnx -nologo -v quiet
x86_64-w64-mingw32-gcc -Wall -O2 -shared -static-libgcc -o 002_MyIP/bin/Debug/net48/NCMgr.dll stubs/NCMgr/NCMgr.c

packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
log=$(mktemp)
registry=$(mktemp -d)   # Mono's HKLM for the tests, so they need no root
status=0
MONO_REGISTRY_PATH="$registry" MONO_IOMAP=all mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    tests/MyIP.Tests/bin/Debug/net48/MyIP.Tests.dll -noshadow | tee "$log" || status=$?
grep -o 'Total: [0-9]*, Errors: [0-9]*, Failed: [0-9]*, Skipped: [0-9]*' "$log" |
    awk -F'[:,] *' '{ print $2 - $4 - $6 - $8 " passed, " $4 + $6 " failed" }'
rm -rf "$log" "$registry"
exit $status
