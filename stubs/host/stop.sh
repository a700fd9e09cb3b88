#!/usr/bin/env bash
# Stops what stubs/host/start.sh started, by the process ids it recorded.
top=$(cd "$(dirname "$0")/../.." && pwd)
for f in "$top"/.run/*.pid; do
  [ -f "$f" ] || continue
  kill -- -"$(cat "$f")" 2>/dev/null || kill "$(cat "$f")" 2>/dev/null
  rm -f "$f"
done
