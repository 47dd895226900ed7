#!/usr/bin/env bash
# Starts the stand-in scheduler (unless it runs) and the stand-in Outlook with the add-in.
# Arguments go to the stand-in Outlook (--name "Anna Berg" --mail anna@example.org --exchange).
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
# A freshly started stand-in scheduler knows no one: forget the sign-in saved for the last one.
(exec 3<>/dev/tcp/127.0.0.1/8443) 2>/dev/null || rm -rf "${XDG_DATA_HOME:-$HOME/.local/share}/OutlookHost"
bash "$here/../SchedulerServer/start.sh"
dotnet build "$here/OutlookHost.csproj" -v q -nologo >/dev/null
exec mono "$here/bin/Debug/net48/OutlookHost.exe" "$@"
