-- STAND-IN: this file stands for the rules engine's run history (what the engine writes while it
-- processes events) for the sample project in stubs/db/sample_project.xml. Loaded by
-- stubs/db/setup.sh after schema.sql; times are relative to the moment the setup runs
-- (localtimestamp), so the event-activity chart has rows in "the last 60 seconds" right
-- after a setup run.
--
-- Event instances (history_event), seconds before setup:
--   STREAM-A  EI-A01 EB-ORDER 50   EI-A02 EB-ORDER 40   EI-A03 EB-CREDIT 35   EI-A04 EB-CREDIT 25
--             EI-A05 EB-PAYMENT 20 EI-A06 EB-PAYMENT 14 EI-A07 EB-ORDER 10   EI-A08 EB-PAYMENT 5
--   STREAM-B  EI-B01 EB-ORDER 7200 (two hours, outside the chart's minute)
--             EI-B02 EB-ORDER 30   EI-B03 EB-CREDIT 15  EI-B04 EB-PAYMENT 12
--
-- What run-time mode shows: for "All" the totals of every stream; for one stream the hits of
-- that stream's last instance of the rule's event (STREAM-A: EI-A07 for EB-ORDER, EI-A04 for
-- EB-CREDIT, EI-A08 for EB-PAYMENT; STREAM-B: EI-B02, EI-B03, EI-B04). A reference action
-- counts every run of that action in the stream; a reference event only that instance.
--   rule        bundle                               All  STREAM-A  STREAM-B
--   R-CONFIRM   EB-ORDER (event)                      5      1         1
--               AB-MAIL                               3      0         0
--               AB-AUDIT (default action)             2      1         1
--   R-CREDIT    EB-ORDER (event)                      5      1         1
--               AB-CREDIT                             4      1         0
--   R-APPROVED  EB-CREDIT (event)                     3      1         1
--               AB-AUDIT                              3      1         1
--   R-SHIP      EB-PAYMENT (event)                    4      1         1
--               AB-SHIP                               3      0         1
--               AB-MAIL (reference object)            3      2         1
--               EB-ORDER (reference object)           5      0         0
--               FL-CONFIRMED count                    4      1         1
--               FL-CONFIRMED last evaluation          0      0         1
-- Pending (time_based_asset): STREAM-A one timed event, STREAM-B one timed action.

BEGIN;

DELETE FROM time_based_asset;
DELETE FROM history_filter;
DELETE FROM history_action;
DELETE FROM history_rule;
DELETE FROM history_event;

-- One row per event instance.
INSERT INTO history_event (instance_id, event_id, stream_id, done_time)
SELECT instance_id, event_id, stream_id, localtimestamp(0) - make_interval(secs => ago)
FROM (VALUES
    ('EI-A01', 'EB-ORDER',   'STREAM-A',   50),
    ('EI-A02', 'EB-ORDER',   'STREAM-A',   40),
    ('EI-A03', 'EB-CREDIT',  'STREAM-A',   35),
    ('EI-A04', 'EB-CREDIT',  'STREAM-A',   25),
    ('EI-A05', 'EB-PAYMENT', 'STREAM-A',   20),
    ('EI-A06', 'EB-PAYMENT', 'STREAM-A',   14),
    ('EI-A07', 'EB-ORDER',   'STREAM-A',   10),
    ('EI-A08', 'EB-PAYMENT', 'STREAM-A',    5),
    ('EI-B01', 'EB-ORDER',   'STREAM-B', 7200),
    ('EI-B02', 'EB-ORDER',   'STREAM-B',   30),
    ('EI-B03', 'EB-CREDIT',  'STREAM-B',   15),
    ('EI-B04', 'EB-PAYMENT', 'STREAM-B',   12)
) AS v (instance_id, event_id, stream_id, ago);

-- Every rule whose event it is evaluates each instance (EB-ORDER feeds R-CONFIRM and R-CREDIT).
INSERT INTO history_rule (event_instance_id, rule_id, stream_id, done_time)
SELECT he.instance_id, r.rule_id, he.stream_id, he.done_time + interval '1 second'
FROM history_event he
JOIN (VALUES
    ('EB-ORDER',   'R-CONFIRM'),
    ('EB-ORDER',   'R-CREDIT'),
    ('EB-CREDIT',  'R-APPROVED'),
    ('EB-PAYMENT', 'R-SHIP')
) AS r (event_id, rule_id) ON r.event_id = he.event_id;

-- Actions run. R-CONFIRM ran its default action AB-AUDIT (else branch) for EI-A07 and EI-B02;
-- R-SHIP ran nothing for EI-A08, whose filter evaluation failed.
INSERT INTO history_action (event_instance_id, rule_id, action_id, stream_id, done_time)
SELECT v.event_instance_id, v.rule_id, v.action_id, he.stream_id, he.done_time + interval '2 seconds'
FROM (VALUES
    ('EI-A01', 'R-CONFIRM',  'AB-MAIL'),
    ('EI-A02', 'R-CONFIRM',  'AB-MAIL'),
    ('EI-A07', 'R-CONFIRM',  'AB-AUDIT'),
    ('EI-B01', 'R-CONFIRM',  'AB-MAIL'),
    ('EI-B02', 'R-CONFIRM',  'AB-AUDIT'),
    ('EI-A01', 'R-CREDIT',   'AB-CREDIT'),
    ('EI-A02', 'R-CREDIT',   'AB-CREDIT'),
    ('EI-A07', 'R-CREDIT',   'AB-CREDIT'),
    ('EI-B01', 'R-CREDIT',   'AB-CREDIT'),
    ('EI-A03', 'R-APPROVED', 'AB-AUDIT'),
    ('EI-A04', 'R-APPROVED', 'AB-AUDIT'),
    ('EI-B03', 'R-APPROVED', 'AB-AUDIT'),
    ('EI-A05', 'R-SHIP',     'AB-SHIP'),
    ('EI-A06', 'R-SHIP',     'AB-SHIP'),
    ('EI-B04', 'R-SHIP',     'AB-SHIP')
) AS v (event_instance_id, rule_id, action_id)
JOIN history_event he ON he.instance_id = v.event_instance_id;

-- Filter evaluations of R-SHIP (1 = passed, 0 = failed).
INSERT INTO history_filter (event_instance_id, rule_id, filter_id, evaluated, stream_id, create_time)
SELECT v.event_instance_id, 'R-SHIP', 'FL-CONFIRMED', v.evaluated, he.stream_id, he.done_time + interval '1 second'
FROM (VALUES
    ('EI-A05', 1),
    ('EI-A06', 1),
    ('EI-A08', 0),
    ('EI-B04', 1)
) AS v (event_instance_id, evaluated)
JOIN history_event he ON he.instance_id = v.event_instance_id;

-- Pending timed bundles, firing one hour after the setup run; firetime is written as
-- yyyy-MM-ddTHH:mm:ss, which Convert.ToDateTime reads.
INSERT INTO time_based_asset (id, streamid, content)
SELECT 'TBA-1', 'STREAM-A',
       '<timed-event id="TBA-1" rule-guid="R-CREDIT" event-guid="EB-ORDER" firetime="'
       || to_char(localtimestamp + interval '1 hour', 'YYYY-MM-DD"T"HH24:MI:SS') || '"/>'
UNION ALL
SELECT 'TBA-2', 'STREAM-B',
       '<timed-action id="TBA-2" rule-guid="R-CREDIT" action-guid="AB-CREDIT" firetime="'
       || to_char(localtimestamp + interval '1 hour', 'YYYY-MM-DD"T"HH24:MI:SS') || '"/>';

COMMIT;
