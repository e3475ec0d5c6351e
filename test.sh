#!/usr/bin/env bash
# Builds the solution and runs the NUnit tests under Mono (inside xvfb-run where there is no display),
# then prints the totals as one plain line "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")"
dotnet build Velnedor.sln -nologo -v q || exit 1
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
runner="$packages/nunit.consolerunner/3.16.3/tools/nunit3-console.exe"
x=""; [ -n "${DISPLAY:-}" ] || x="xvfb-run -a"
out=$(mktemp)
$x mono "$runner" tests/Velnedor.Tests/bin/Debug/net48/Velnedor.Tests.dll --noresult --timeout=120000 "$@" 2>&1 | tee "$out"
status=${PIPESTATUS[0]}
line=$(grep -m1 'Test Count:' "$out")
passed=$(sed -n 's/.*Passed: \([0-9]*\).*/\1/p' <<<"$line")
failed=$(sed -n 's/.*Failed: \([0-9]*\).*/\1/p' <<<"$line")
rm -f "$out"
echo "${passed:-0} passed, ${failed:-0} failed"
[ "$status" -eq 0 ] && [ -n "$line" ]
