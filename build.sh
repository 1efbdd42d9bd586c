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
status=0
xvfb-run -a -s "-screen 0 1280x1024x24" nunit-console -nologo -xml=bin/TestResult.xml $tests || status=$?
python3 - <<'PY'
import xml.etree.ElementTree as ET
r = ET.parse("bin/TestResult.xml").getroot()
total, failed = int(r.get("total")), int(r.get("failures")) + int(r.get("errors"))
print("%d passed, %d failed" % (total - failed - int(r.get("not-run")), failed))
PY
exit $status
