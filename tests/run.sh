#!/bin/bash
# Builds the library and runs its tests under Mono, starting the example's MariaDB first
# when it isn't running. Ends with a line "N passed, N failed".
ROOT="$(cd "$(dirname "$0")/.." && pwd)"
"$ROOT/example/start.sh" db || exit 1
mkdir -p "$ROOT/.run"
dotnet test "$ROOT/tests/ProEdit2.Tests" 2>&1 | tee "$ROOT/.run/test.log"
status=${PIPESTATUS[0]}
sed -n 's/.*Failed: *\([0-9]*\), Passed: *\([0-9]*\).*/\2 passed, \1 failed/p' "$ROOT/.run/test.log" | tail -1
exit $status
