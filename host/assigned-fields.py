#!/usr/bin/env python3
# Writes host/AssignedFields.txt: "Class.field" for names a class's own files assign (bare), and "*.field" for
# names assigned through a member access or SetProperty anywhere. The host leaves such fields as the code sets them.
import re, glob, os
os.chdir(os.path.join(os.path.dirname(os.path.abspath(__file__)), '..', 'src'))
out = set()
for f in glob.glob('*.cs'):
    s = open(f, encoding='utf-8-sig', errors='replace').read()
    m = re.search(r'^\s*public\s+(?:partial\s+)?class\s+(\w+)', s, re.M)
    cls = m.group(1) if m else None
    for name in re.findall(r'(?<![.\w])([A-Za-z_]\w*)\s*(?:\[[^\]]*\])?\s*=(?!=)', s):
        if cls: out.add(cls + '.' + name)
    for name in re.findall(r'\.([A-Za-z_]\w*)\s*(?:\[[^\]]*\])?\s*=(?!=)', s):
        out.add('*.' + name)
    for name in re.findall(r'SetProperty\([^,()]+,\s*"([A-Za-z_]\w*)"', s):
        out.add('*.' + name)
decl = set()
for f in glob.glob('*.cs'):
    s = open(f, encoding='utf-8-sig', errors='replace').read()
    decl.update(re.findall(r'public\s+([A-Z]\w*)(?:\[\])?\s+(\w+)\s*[;=]', s) and [n for _, n in re.findall(r'public\s+([A-Z]\w*)(?:\[\])?\s+(\w+)\s*[;=]', s) if _ not in ('String', 'Vector2', 'Vector3', 'Color', 'Quaternion', 'Rect', 'AnimationCurve')] or [])
out = {o for o in out if o.split('.', 1)[1] in decl}
open('../host/AssignedFields.txt', 'w').write('\n'.join(sorted(out)) + '\n')
# "field Component": components that the code gets from the object a GameObject/Transform field holds.
uses = set()
for f in glob.glob('*.cs'):
    s = open(f, encoding='utf-8-sig', errors='replace').read()
    for m in re.finditer(r'\b(\w+)\.(?:gameObject\.)?GetComponent(?:\(typeof\((\w+)\)\)|<(\w+)>|\("(\w+)"\))', s):
        uses.add(m.group(1) + ' ' + (m.group(2) or m.group(3) or m.group(4)))
objects = set(re.findall(r'public\s+(?:GameObject|Transform)\s+(\w+)\s*[;=]', ''.join(open(f, encoding='utf-8-sig', errors='replace').read() for f in glob.glob('*.cs'))))
open('../host/FieldComponents.txt', 'w').write('\n'.join(sorted(u for u in uses if u.split()[0] in objects)) + '\n')
print(len(out))
