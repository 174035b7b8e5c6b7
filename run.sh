#!/usr/bin/env bash
# ./run.sh test                 builds everything and runs the tests
# ./run.sh example [ARGS...]    builds everything and runs the example program with ARGS
# Both start the SQL Server stand-in (stubs/SqlServerStandIn) with the schema src/CDSuite.sql on a
# free loopback port, hands its connection string to the run in CDS_MSSQL_CONNECTION, and stops it
# when done. The library, the tests and the example run under mono, inside xvfb-run, since the library shows its
# failures in Windows Forms message boxes.
set -euo pipefail
cd "$(dirname "$0")"

dotnet build stubs/SqlServerStandIn -nologo -v q -clp:NoSummary
dotnet build tests -nologo -v q -clp:NoSummary
dotnet build example -nologo -v q -clp:NoSummary

work=$(mktemp -d)
dotnet stubs/SqlServerStandIn/bin/Debug/net10.0/SqlServerStandIn.dll "$work/port" src/CDSuite.sql &
standin=$!
trap 'kill $standin 2>/dev/null; rm -rf "$work"' EXIT
for _ in $(seq 300); do [ -s "$work/port" ] && break; sleep 0.1; done
export CDS_MSSQL_CONNECTION="Data Source=127.0.0.1,$(cat "$work/port");Initial Catalog=CDSuite;User ID=cds;Password=cds"

case "${1:-test}" in
  example)
    shift
    timeout 300 xvfb-run -a mono example/bin/Debug/net48/CDSuite.Example.exe "$@"
    ;;
  test)
    packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
    status=0
    timeout 600 xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
      tests/bin/Debug/net48/CDSuite.Tests.dll -noshadow | tee "$work/out" || status=$?
    summary=$(grep -o 'Total: [0-9]*, Errors: [0-9]*, Failed: [0-9]*, Skipped: [0-9]*' "$work/out" || true)
    read -r total errors failed skipped <<< "$(echo "$summary" | tr -dc '0-9 ' | tr -s ' ')"
    echo "$((${total:-0} - ${errors:-0} - ${failed:-0} - ${skipped:-0})) passed, $((${errors:-0} + ${failed:-0})) failed"
    [ -n "$summary" ] && [ "$status" -eq 0 ] && [ "${failed:-1}" -eq 0 ] && [ "${errors:-1}" -eq 0 ]
    ;;
esac
