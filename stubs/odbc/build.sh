#!/bin/sh
# build.sh - builds libjetodbc.so (Jet/MS Access ODBC stand-in over SQLite's ODBC driver) and odbcinst.ini
set -e
dir=$(cd "$(dirname "$0")" && pwd)
real=${REAL_DRIVER:-/usr/lib/$(gcc -print-multiarch)/odbc/libsqlite3odbc.so}
[ -e "$real" ] || { echo "build.sh: SQLite ODBC driver not found at $real (install libsqliteodbc)" >&2; exit 1; }
gcc -shared -fPIC -O2 -Wall -Wextra -o "$dir/libjetodbc.so" "$dir/jetodbc.c" \
    -DREAL_DRIVER="\"$real\"" -ldl -lpthread
cat > "$dir/odbcinst.ini" <<INI
[Jet Stand-in]
Description=MS Access (Jet) ODBC stand-in forwarding to SQLite's ODBC driver
Driver=$dir/libjetodbc.so
UsageCount=1
INI
echo "built $dir/libjetodbc.so (forwarding to $real) and $dir/odbcinst.ini"
