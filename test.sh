#!/usr/bin/env bash
# Builds everything, starts the stand-ins and the web applications (start.sh), runs the xunit tests
# under Mono and prints "N passed, N failed".
set -u
ROOT=$(cd "$(dirname "$0")" && pwd)
cd "$ROOT"
dotnet build Enterprise.sln -nologo -v q || exit 1
bash start.sh || exit 1
cd tests/bin
xvfb-run -a mono ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe tests.dll -parallel none 2>&1 | tee /tmp/car-tests.log
summary=$(grep -E "Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+" /tmp/car-tests.log | tail -1)
total=$(echo "$summary" | sed -E 's/.*Total: ([0-9]+).*/\1/')
errors=$(echo "$summary" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
failed=$(echo "$summary" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
skipped=$(echo "$summary" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
[ -n "$summary" ] || { total=0; errors=1; failed=0; skipped=0; }
failed=$((failed + errors))
echo "$((total - failed - skipped)) passed, $failed failed"
[ "$failed" -eq 0 ] && [ "$total" -gt 0 ]
