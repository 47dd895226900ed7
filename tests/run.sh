#!/usr/bin/env bash
# Builds everything, starts the stand-in scheduler (with dial-in numbers) unless one runs, runs the
# tests under Mono and stops the scheduler it started. Run under an X server (xvfb-run -a).
set -uo pipefail
cd "$(dirname "$0")/.."
server=stubs/SchedulerServer
rm -f "$server/cert/server.pid"
bash "$server/start.sh" --dial-in "49 30 1234 5678;49 89 8765 4321" || exit 1
# The tests start from fresh user settings (a run cut short may leave them half written).
rm -rf "${XDG_DATA_HOME:-$HOME/.local/share}/Mono development team/IxsaLio.Tests"_*
log=$(mktemp)
dotnet test tests/IxsaLio.Tests.csproj | tee "$log"
status=${PIPESTATUS[0]}
sed -n 's/.*Failed: *\([0-9]*\), Passed: *\([0-9]*\).*/\2 passed, \1 failed/p' "$log"
rm -f "$log"
[ -f "$server/cert/server.pid" ] && kill "$(cat "$server/cert/server.pid")"
exit $status
