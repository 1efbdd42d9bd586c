#!/bin/bash
# Builds every part of the solution into bin/; with "test", then runs every test assembly.
set -e
cd "$(dirname "$0")"
export MONO_IOMAP=all
xbuild /nologo /v:minimal /p:Configuration=Debug MEdiaSpace.sln
[ "$1" = "test" ] || exit 0
tests=$(ls bin/*.Tests.dll 2>/dev/null || true)
if [ -z "$tests" ]; then
  echo "build done; no test assembly yet"
  exit 0
fi
# One runner process per test assembly: Mono's Windows Forms does not outlive many application
# domains in one process.
status=0
rm -f bin/*.TestResult.xml
for t in $tests; do
  xvfb-run -a -s "-screen 0 1280x1024x24" nunit-console -nologo -xml="${t%.dll}.TestResult.xml" "$t" || status=1
done
python3 - $tests <<'PY'
import os, sys
import xml.etree.ElementTree as ET
passed = failed = 0
for t in sys.argv[1:]:
    x = t[:-4] + ".TestResult.xml"
    if not os.path.exists(x):
        print("no result from " + t); failed += 1; continue
    r = ET.parse(x).getroot()
    bad = int(r.get("failures")) + int(r.get("errors"))
    passed += int(r.get("total")) - bad - int(r.get("not-run")); failed += bad
print("%d passed, %d failed" % (passed, failed))
PY
exit $status
