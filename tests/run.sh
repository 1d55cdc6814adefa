#!/bin/bash
# Builds the service and the stand-in into a temporary layout and runs the service's jobs
# under mono-service; kills only what it started, by pid.
cd "$(dirname "$0")/.."
root=$(mktemp -d /tmp/ServicesXXXX) app=$root/Services/Bayi
svc=$app/Service exe="$app/BayiSubD Projesi Migration.exe"
dotnet build src -o $svc >/dev/null && dotnet build stubs/Migration -o $app >/dev/null || exit 1
pass=0 fail=0 pids=()
check() { if eval "$2"; then pass=$((pass+1)); else fail=$((fail+1)); echo "FAIL: $1"; fi; }
standins() { for p in /proc/[0-9]*; do [ "$(readlink $p/exe)" = "$exe" ] && echo ${p#/proc/}; done; }
trap 'kill ${pids[@]} $(standins) 2>/dev/null; rm -rf $root' EXIT
start() {
    rm -f $root/lock
    "$@" mono-service --no-daemon -l:$root/lock $svc/BayiSubdService.exe >/dev/null 2>&1 &
    pids+=($!)
    for i in $(seq 50); do [ -s $root/lock ] && break; sleep 0.2; done
}
stop() {
    kill $(cat $root/lock)
    for i in $(seq 50); do kill -0 ${pids[-1]} 2>/dev/null || break; sleep 0.2; done
}

start
check "the service runs and its lock file holds its pid" '[ "$(cat $root/lock)" = ${pids[-1]} ]'
stop
check "killing the lock file's pid ends the service" '! kill -0 ${pids[-1]} 2>/dev/null'

"$exe" & pids+=($!) && disown
"$exe" & pids+=($!) && disown
sleep 1
start faketime '2026-12-13 23:59:00'
sleep 4
check "during 23:59 the ticks kill both running programs" '[ -z "$(standins)" ]'
sleep 60
first=$(standins)
check "past 23:59 the watchdog starts one program from above Service" '[ $(echo $first | wc -w) = 1 ]'
sleep 60
check "a running program is recognised: no second copy" '[ "$(standins)" = "$first" ]'
stop

echo "$pass passed, $fail failed"
[ $fail = 0 ]
