#!/usr/bin/env bash
# Builds every project of the repository, then runs all tests under Mono (forms under Xvfb).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build BrukerFolderReader.slnx -c Release -v quiet -nologo
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
log=$(mktemp)
status=0
xvfb-run -a mono "$runner" tests/*/bin/Release/net48/*Tests.dll -noshadow -parallel none 2>&1 | tee "$log" || status=$?
awk '/Total: +[0-9]+/ { gsub(",", ""); for (i = 1; i <= NF; i++) { if ($i == "Total:") t += $(i+1); if ($i == "Errors:" || $i == "Failed:") f += $(i+1) } }
     END { printf "%d passed, %d failed\n", t - f, f }' "$log"
rm -f "$log"
exit $status
