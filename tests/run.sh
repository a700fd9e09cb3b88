#!/usr/bin/env bash
# Builds and starts the site (stubs/host/start.sh), runs the tests against it, then stops it.
top=$(cd "$(dirname "$0")/.." && pwd)
bash "$top/stubs/host/start.sh" || { bash "$top/stubs/host/stop.sh"; exit 1; }
dotnet test "$top/tests" --logger "console;verbosity=normal"
rc=$?
bash "$top/stubs/host/stop.sh"
exit $rc
