#!/bin/bash
# Job test: the built program saves the served file as data.txt, then overwrites it;
# a failed pass keeps it, and the next pass retries.
d=$(mktemp -d); mkdir $d/www $d/save; echo one > $d/www/data.txt
python3 -m http.server 8765 -b 127.0.0.1 -d $d/www >/dev/null 2>&1 & s=$!
trap 'kill $s $p 2>/dev/null' EXIT
dotnet build src -o $d/out >/dev/null || exit 1
sed -i -e "s#http://localhost:8000/file.txt#http://127.0.0.1:8765/data.txt?v=1#" \
  -e 's#"5"#"0"#' -e "s#\"\\.\"#\"$d/save\"#" $d/out/Program.dll.config
w() { for i in $(seq 150); do cmp -s $d/www/data.txt $d/save/data.txt && return; sleep .2; done; false; }
dotnet $d/out/Program.dll >/dev/null & p=$!
w && echo two > $d/www/data.txt && w && rm $d/www/data.txt && sleep 1 &&
  echo two | cmp -s - $d/save/data.txt && echo three > $d/www/data.txt && w; r=$?
[ $r = 0 ] && echo "1 passed, 0 failed" || echo "0 passed, 1 failed"
exit $r
