#!/usr/bin/env bash
# Starts the stand-in scheduler (unless it runs) and the stand-in Outlook with the add-in.
# Arguments go to the stand-in Outlook (--name "Anna Berg" --mail anna@example.org --exchange).
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
bash "$here/../SchedulerServer/start.sh"
dotnet build "$here/OutlookHost.csproj" -v q -nologo >/dev/null
exec mono "$here/bin/Debug/net48/OutlookHost.exe" "$@"
